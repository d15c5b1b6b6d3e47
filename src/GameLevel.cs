/*
 * Base behaviour for a playable level. It finds the level's root object and runs an intro
 * coroutine that places the camera, shows the level and objective messages, and then unlocks play
 * with the score box and an optional timer. Subclasses override Intro and set customIntro before
 * calling the base version. They can then run their own camera sequence and call StartPlay
 * themselves. Respawn, stop and restart hooks are virtual, so each level can add its own behaviour
 * to them.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class GameLevel : MonoBehaviour {

	public string 
		levelObjective = "Level objective";

	public Vector2 
		cameraMargins = new Vector2(0.66f, 0.85f),
		mobileOffset = new Vector2(1f, 0.5f),
		portraitOffset = new Vector2(0f, 0.5f),
		initialCameraMinXandY,
		initialCameraMaxXandY,
		initialCameraPos,
		objectOffset;

	public Transform spawnPoint;

	public GameObject levelRoot;

	public float
		maxTime,
		timeToDisplayMessage = 5f,
		mobileCameraSize = 1.3f,
		portraitCameraSizeModifier = 2f,
		pauseBetweenClips;

	public int
		twoStarScore = 4000,
		threeStarScore = 6000;

	public bool
		noScore,
		restartOnKill,
		resizeBackgroundCamera = true,
		resizeBackgroundOnPortrait = true,
		applyMobileXOffsetToOriginalPos = true,
		applyMobileYOffsetToOriginalPos = true,
		activateCameraFollowOnStart,
		randomMusicPlay;

	public AudioClip[] 
		music;

	public int
		maxFreeRivets;

	public bool
		bolts;

	protected bool
		customIntro;

	public virtual void Awake() {

		// An unassigned root is looked up as the direct child named "Level Root". Show and Hide
		// toggle whatever object ends up here.
		if(levelRoot == null)
			levelRoot = transform.Find("Level Root").gameObject;
	}

	// Use this for initialization
	public virtual void Start () {
	
	}

	public void PlayIntro() {

		GameManager.instance.LockControls();
		StartCoroutine(Intro());
	}

	protected virtual IEnumerator Intro() {

		// set cam
		Camera.main.transform.position = new Vector3(
				initialCameraPos.x, initialCameraPos.y, Camera.main.transform.position.z);

		// move background elements
		GameManager.instance.background.MoveBackgroundElements();
			
		yield return new WaitForSeconds(0.2f);

		HUDManager.instance.HideLoadingScreen();

		// display messages
		if(GameManager.instance.levelIndex == 0) {
			HUDManager.instance.DisplayMessage(true, ScriptLocalization.Get("Tutorial"), 5f);
		}
		else {
			HUDManager.instance.DisplayMessage(true, ScriptLocalization.Get("LevelFixedSize") 
				+ " " + GameManager.instance.worldIndex + "-" + GameManager.instance.levelIndex, 5f);
		}

		// The objective key is rebuilt from the indices and replaces the inspector value. For
		// example, world 1, level 2 gives "W1L2_Objective", which the pause panel also localizes.
		levelObjective = "W" + GameManager.instance.worldIndex + "L" + GameManager.instance.levelIndex + "_Objective";

		if(levelObjective != string.Empty)
			HUDManager.instance.DisplayMessage(false, ScriptLocalization.Get(levelObjective), timeToDisplayMessage);

		// start game
		if(!customIntro)
			StartPlay();

		yield return null;
	}

	protected void StartPlay() {

		GameManager.instance.UnlockControls();

		// show score box
		if(!noScore)
			HUDManager.instance.ShowScoreBox();

		//show timer
		if(maxTime > 0) {

			// A zero or negative maxTime leaves the level untimed. Otherwise the timer is shown
			// and started with maxTime.
			HUDManager.instance.ShowTimer();
			HUDManager.instance.StartTimer(maxTime);
		}
	}
	
	public virtual void AvatarRespawn() {
		
		GameManager.instance.cameraFollow.objectToFollow = GameManager.instance.avatar.transform;
	}
	
	public virtual void LevelStop() {

		// BroadcastMessage reaches this object and every descendant. DontRequireReceiver keeps it
		// from raising an error when nothing handles StopSpawners.
		gameObject.BroadcastMessage("StopSpawners", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void LevelRestart() {
		
		HUDManager.instance.StopTimer(true);
		HUDManager.instance.HideTimer();
	}

	public void Show() {
		Show(true);
	}

	public void Hide() {
		Show(false);
	}

	public void Show(bool show) {
		levelRoot.SetActive(show);
	}
}
