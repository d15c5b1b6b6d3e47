/*
 * Plays the building animation on the level-complete screen and enables the LevelTally on the same
 * object to count the score. OnEnable shows only the current world's building and colours its
 * finished floors through Setup. If this level has no saved score yet, it starts BuildLevel, which
 * places construction towers and reveals the new floor step by step. If a replayed level is the
 * world's final one, it lights the whole building after a delay instead. OnDisable stops the
 * coroutines and hides the floors, fades and fireworks, so each enable starts from the same state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(LevelTally))]
public class LevelComplete : MonoBehaviour
{
	[SerializeField]
	private Animator blueprint;
	[SerializeField]
	private float quickTallyTime;
	[SerializeField]
	private AnimatedBuilding[] worlds;
	[SerializeField]
	private Color currentLevelColor = Color.white;
	[SerializeField]
	private Color nonCurrentLevelColor;
	private AnimatedBuilding currentWorld;
	[SerializeField]
	private float buildTime;
	[SerializeField]
	private ConstructionVisuals[] constructionTower;
	private FadeCanvasGroup[] constructionFade;
	private BuildPlatform avatarBuildScript;
	
	private LevelTally levelTally;
	[SerializeField]
	private ParticleSystem[] fireworks;
	private Vector3[] fireworksPos;
	[SerializeField]
	private Vector3 portraitModeFireworksOffset;
	
	void Awake()
	{
		// The tally stays disabled here so that its OnEnable, which starts the counting
		// coroutines, runs only when this screen is enabled.
		levelTally = GetComponent<LevelTally>();
		levelTally.enabled = false;
		
		// Fades are cached in the same order as constructionTower, so index i in both arrays
		// refers to the same tower.
		constructionFade = new FadeCanvasGroup[constructionTower.Length];
		for (int i = 0; i < constructionFade.Length; i++)
		{
			constructionFade[i] = constructionTower[i].GetComponent<FadeCanvasGroup>();
		}
		
		fireworksPos = new Vector3[fireworks.Length];
		for (int i = 0; i < fireworksPos.Length; i++)
		{
			fireworksPos[i] = fireworks[i].transform.position;
		}
	}
	
	void OnEnable()
	{
		foreach (AnimatedBuilding world in worlds)
		{
			world.gameObject.SetActive(false);
			world.ghostVersion.SetActive(false);
		}
		
		foreach(FadeCanvasGroup fade in constructionFade)
		{
			fade.FadeCanvas(0f, 0f);
		}
		
		foreach (ConstructionVisuals tower in constructionTower)
		{
			tower.Reset();
		}
		
		// levelIndex 0 is the tutorial. All building work is skipped for it, and only the
		// blueprint and tally open.
		if (GameManager.instance.levelIndex != 0)
		{
			currentWorld = worlds[GameManager.instance.worldIndex-1];
			currentWorld.gameObject.SetActive(true);
			currentWorld.ghostVersion.SetActive(true);
			
			Setup();
		
			// This check runs before the tally is enabled, so it sees the score key as it was
			// before this run. A level without a saved score gets the construction sequence.
			if (!PlayerPrefs.HasKey("world" + GameManager.instance.worldIndex + "level" + GameManager.instance.levelIndex + "score"))
				StartCoroutine(BuildLevel());
			else if (GameManager.instance.levelIndex == GameManager.instance.worlds[GameManager.instance.worldIndex-1].levels.Length)
				StartCoroutine(DelayedFinalFloor(4f));
		}

		blueprint.SetBool("Open", true);
		levelTally.enabled = true;
	}
	
	private void Setup()
	{
		Setup(true, false);
	}
	
	private void Setup(bool show)
	{
		Setup(show, false);
	}
	
	private void Setup(bool show, bool forceWhite)
	{
		for (int i = 0; i < currentWorld.levels.Length; i++)
		{
			for (int j = 0; j < currentWorld.levels[i].steps.Length; j++)
			{
				// A floor is shown when show is true and either forceWhite is set or its
				// GameManager level entry equals 2. Shown floors use currentLevelColor if forced
				// or if i equals levelIndex-1, and nonCurrentLevelColor otherwise. Setup(false)
				// hides every floor.
				currentWorld.levels[i].steps[j].enabled = show ? forceWhite || GameManager.instance.worlds[GameManager.instance.worldIndex-1].levels[i] == 2 : false;
				if (currentWorld.levels[i].steps[j].enabled)
					currentWorld.levels[i].steps[j].color = forceWhite || GameManager.instance.levelIndex-1 == i ? currentLevelColor : nonCurrentLevelColor;
			}
		}
	}
	
	IEnumerator BuildLevel()
	{
		yield return new WaitForSeconds(quickTallyTime);
		
		bool flipped = false;
		for (int i = 0; i < constructionTower.Length; i++)
		{
			// The offset is drawn from Random.Range(minOffset, wiggleRoom) with a random sign, so
			// each tower stands to one side of the new floor's first step.
			float offset = Random.Range(constructionTower[i].minOffset, constructionTower[i].wiggleRoom) * (Random.value < 0.5f ? -1:1);
			constructionTower[i].transform.position = new Vector3(currentWorld.levels[GameManager.instance.levelIndex-1].steps[0].transform.position.x + offset, currentWorld.levels[GameManager.instance.levelIndex-1].steps[0].transform.position.y, constructionTower[i].transform.position.z);
			
			// The first tower is mirrored with even odds. Each later tower has its x scale negated
			// whenever the previous tower ended with a non-negative x scale.
			if (i == 0 && Random.value < .5f || i > 0 && !flipped)
				constructionTower[i].transform.localScale = new Vector3(-constructionTower[i].transform.localScale.x, constructionTower[i].transform.localScale.y, constructionTower[i].transform.localScale.z);
			
			flipped = constructionTower[i].transform.localScale.x < 0;
			
			constructionFade[i].FadeCanvas(constructionTower[i].maxCraneAlpha, .5f);
			// Random.Range(0, 3) on ints returns 0, 1 or 2, so a tower with 5 stages plays 5, 4 or
			// 3.
			constructionTower[i].Play(constructionTower[i].numberOfStages - Random.Range(0, 3));
		}
		
		yield return new WaitForSeconds(buildTime);
		
		if (GameManager.instance.avatar != null)
		{
			avatarBuildScript = GameManager.instance.avatar.GetComponent<BuildPlatform>();
		}

		// The new floor's steps appear one at a time, buildTime apart. Each step plays a build
		// sound when the avatar has a BuildPlatform.
		for (int i = 0; i < currentWorld.levels[GameManager.instance.levelIndex-1].steps.Length; i++)
		{
			currentWorld.levels[GameManager.instance.levelIndex-1].steps[i].enabled = true;
			if (avatarBuildScript != null)
			{
				avatarBuildScript.PlayBuildSound();
			}
			yield return new WaitForSeconds(buildTime);
		}

		
		
		// After a world's last level is built, the whole building lights white with fireworks
		// before the cranes fade out.
		if (GameManager.instance.levelIndex == GameManager.instance.worlds[GameManager.instance.worldIndex-1].levels.Length)
			FinalFloor();

		foreach (FadeCanvasGroup fade in constructionFade)
		{
			fade.FadeCanvas(0f, .5f);
		}
	}

	IEnumerator DelayedFinalFloor(float delay)
	{
		yield return new WaitForSeconds(delay);
		FinalFloor();
	}	
	
	void FinalFloor()
	{
		Setup(true, true);
		
		fireworks[0].Emit(1);
		
		foreach (ParticleSystem fireworksBurst in fireworks)
		{
			fireworksBurst.Play();
		}
	}
	
	void OnDisable()
	{
		// Stopping the coroutines first keeps a pending BuildLevel or DelayedFinalFloor from
		// re-enabling floors after they are hidden below.
		StopAllCoroutines();

		foreach (ParticleSystem fireworksBurst in fireworks)
		{
			fireworksBurst.Stop(true);
			// Passing true stops and clears child particle systems as well, so no fireworks are
			// left over when the screen reopens.
			fireworksBurst.Clear(true);
		}

		foreach(FadeCanvasGroup fade in constructionFade)
		{
			fade.FadeCanvas(0f, 0f);
		}
		
		// This mirrors the tutorial check in OnEnable, where no floors were set up.
		if (GameManager.instance.levelIndex != 0)
			Setup(false);

		blueprint.SetBool("Open", false);
		levelTally.enabled = false;
	}
}
