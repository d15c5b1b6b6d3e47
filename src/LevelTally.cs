/*
 * Runs the score tally after a level. OnEnable resets the display and starts TallyTime when the
 * level has a nonzero maxTime, and TallyRivets directly otherwise. TallyTime turns the time left
 * into points and then starts TallyRivets. TallyRivets counts the rivets, saves any new high score
 * and star rating, and calls AfterTally. AfterTally records completion, sends an analytics event
 * and enables the buttons. NextLevel, RestartLevel and QuitToMenu close the panel and hand control
 * back to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class LevelTally : MonoBehaviour
{
	public bool loadNextLevelOnExit;
	[SerializeField]
	private float tallySpeed = 30f;
	
	[SerializeField]
	private Text initialScore;

	[SerializeField]
	private HorizontalLayoutGroup timeLeftGroup;
	[SerializeField]
	private Text timeLeftCalculator;
	[SerializeField]
	private int pointsPerSecondsLeft;
	[SerializeField]
	private Text timeLeftScore;
	private int timeLeftScoreAmount;
	
	[SerializeField]
	private HorizontalLayoutGroup rivetsGroup;
	private Text rivetText;
	private Image rivetImage;
	[SerializeField]
	private Text rivetsCalculator;
	[SerializeField]
	private int pointsPerRivetsLeft;
	[SerializeField]
	private Text rivetsScore;
	private int rivetScoreAmount;
	[SerializeField]
	private string[] rivetString;
	[SerializeField]
	private Sprite[] rivetSprites; 

	[SerializeField]
	private Text totalLabel;
	[SerializeField]
	private string totalLabelString = "Total";
	[SerializeField]
	private Color totalLabelColor;
	[SerializeField]
	private string highScoreString = "New High Score";
	[SerializeField]
	private Color highScoreColor;
	[SerializeField]
	private Text totalScore;
	private int totalScoreAmount;
	
	[SerializeField]
	private Button nextLevelButton;
	[SerializeField]
	private Button restartLevelButton;
	[SerializeField]
	private Button quitButton;

	[SerializeField]
	private Text tallyTitle;

	[SerializeField]
	private StarDisplay stars;

	public AudioSource ticker;
	private Inventory inventory;
	/// <summary>
	/// Update sets this on Jump or Back. OnEnable and the end of TallyRivets clear it, so a single
	/// press finishes both counts at once.
	/// </summary>
	private bool skip;
	/// <summary>
	/// When true, the calculator texts count down with the score; otherwise they keep their
	/// starting amounts.
	/// </summary>
	public bool decreaseRivetsAndTime;
	void Awake()
	{
		rivetImage = rivetsGroup.GetComponentInChildren<Image>();
		rivetText = rivetsGroup.GetComponentInChildren<Text>();
	}

	void OnEnable()
	{
		
		skip = false;
		
		if (GameManager.instance.levelIndex == 0)
		{
			tallyTitle.text = I2.Loc.ScriptLocalization.Get("Tutorial Complete");
		}
		else if (GameManager.instance.levelIndex == GameManager.instance.worlds[GameManager.instance.worldIndex-1].levels.Length)
		{
			tallyTitle.text = I2.Loc.ScriptLocalization.Get("World Complete");
		}
		else
		{
			tallyTitle.text = I2.Loc.ScriptLocalization.Get("Level Complete");
		}
		
		nextLevelButton.GetComponentInChildren<Text>().text = I2.Loc.ScriptLocalization.Get(GameManager.instance.levelIndex == GameManager.instance.worlds[GameManager.instance.worldIndex-1].levels.Length ? "Next Site" : "Next Level");
		totalLabel.text = I2.Loc.ScriptLocalization.Get(totalLabelString);
		totalLabel.color = totalLabelColor;
		// The buttons stay disabled until AfterTally enables them.
		nextLevelButton.interactable = false;
		restartLevelButton.interactable = false;
		quitButton.interactable = false;
		
		inventory = GameManager.instance.avatar.GetComponent<Inventory>();
		
		timeLeftScoreAmount = 0;
		rivetScoreAmount = 0;
		
		totalScoreAmount = GameManager.instance.score;
		
		initialScore.text = GameManager.instance.score.ToString("N0");
		
		// Index 1 of rivetString and rivetSprites is used for levels with bolts, and index 0
		// otherwise.
		rivetText.text = I2.Loc.ScriptLocalization.Get(rivetString[GameManager.instance.level.bolts ? 1 : 0]);
		rivetImage.sprite = rivetSprites[GameManager.instance.level.bolts ? 1 : 0];
		rivetsCalculator.text = inventory.rivets.ToString() + " x " + pointsPerRivetsLeft.ToString();
		rivetsScore.text = "0";
		
		totalScore.text = totalScoreAmount.ToString("N0");
		
		// With maxTime 0 the time row is hidden, TallyTime never runs and timeLeftScoreAmount
		// stays 0.
		timeLeftGroup.gameObject.SetActive(GameManager.instance.level.maxTime != 0f);
		if (timeLeftGroup.gameObject.activeInHierarchy)
		{
			timeLeftCalculator.text = StringUtils.TimeFormat(HUDManager.instance.countdownTimer.finalTime) + " x " + pointsPerSecondsLeft.ToString();
			timeLeftScore.text = "0";
			StartCoroutine(TallyTime());
		}
		else
		{
			StartCoroutine(TallyRivets());
		}



	}
		
	void Update()
	{
		if (CrossPlatformInputManager.GetButtonDown("Jump") || CrossPlatformInputManager.GetButtonDown("Back"))
		{
			skip = true;
		}
	}

	IEnumerator TallyTime()
	{
		float countTime = HUDManager.instance.countdownTimer.finalTime;
		
		yield return new WaitForSeconds(1f);
		while (countTime > 0f)
		{
			if (skip)
			{
				countTime = 0f;
			}
			else
			{
				// Each frame removes deltaTime * tallySpeed * finalTime * 0.035, so the count
				// takes the same time for any finalTime. With tallySpeed 30 that is about 1 / (30
				// * 0.035) ≈ 0.95 s. Clamp stops it at 0.
				countTime = Mathf.Clamp(countTime - Time.deltaTime * tallySpeed * HUDManager.instance.countdownTimer.finalTime*.035f, 0f, countTime);
			}
			if (decreaseRivetsAndTime)
			{
				timeLeftCalculator.text = StringUtils.TimeFormat(countTime) + " x " + pointsPerSecondsLeft.ToString();
			}
			if (ticker != null && !ticker.isPlaying)
			{
				ticker.Play();
			}
			
			// Points are paid only for whole seconds counted so far.
			timeLeftScoreAmount = Mathf.FloorToInt(HUDManager.instance.countdownTimer.finalTime - countTime) * pointsPerSecondsLeft;
			timeLeftScore.text = timeLeftScoreAmount.ToString("N0");
			totalScoreAmount = GameManager.instance.score + timeLeftScoreAmount;
			totalScore.text = totalScoreAmount.ToString("N0");
			yield return new WaitForEndOfFrame();
		}
		// The final time points are set exactly after the loop. For example, with finalTime 42.7
		// and 10 points per second, the result is FloorToInt(42.7) * 10 = 420.
		timeLeftScoreAmount = Mathf.FloorToInt(HUDManager.instance.countdownTimer.finalTime) * pointsPerSecondsLeft;
		timeLeftScore.text = timeLeftScoreAmount.ToString("N0");
		totalScoreAmount = GameManager.instance.score + timeLeftScoreAmount;
		totalScore.text = totalScoreAmount.ToString("N0");
		
		
		// Completion time is maxTime minus the time left. An unset best time reads as 600 seconds,
		// so only runs under ten minutes are saved, and only when they beat the stored time.
		float timeToComplete = GameManager.instance.level.maxTime - HUDManager.instance.countdownTimer.finalTime;
		if (timeToComplete < PlayerPrefs.GetFloat("world" + GameManager.instance.worldIndex + "level" + GameManager.instance.levelIndex + "besttime", 10f*60f))
		{
			PlayerPrefs.SetFloat("world" + GameManager.instance.worldIndex + "level" + GameManager.instance.levelIndex + "besttime", timeToComplete);
		}
		
		StartCoroutine(TallyRivets());
	}
	
	IEnumerator TallyRivets()
	{
		int previousRivetCount = inventory.rivets;
		float countRivets = previousRivetCount;
		if (!skip)
			yield return new WaitForSeconds(1f);
		while (countRivets > 0f)
		{
			if (skip)
			{
				countRivets = 0f;
			}
			else
			{
				// The rate scales with the total rivet count, so any nonzero count drains in about
				// 1 / (30 * 0.05) ≈ 0.67 s at the default speed.
				countRivets = Mathf.Clamp(countRivets - Time.deltaTime * tallySpeed * inventory.rivets * .05f, 0f, countRivets);
			}
			if (decreaseRivetsAndTime)
			{
				rivetsCalculator.text = countRivets.ToString("F0") + " x " + pointsPerRivetsLeft.ToString();
			}
			// The ticker starts only on frames where the floored rivet count changed.
			if (ticker != null && !ticker.isPlaying && previousRivetCount != Mathf.FloorToInt(countRivets))
			{
				ticker.Play();
			}
			
			previousRivetCount = Mathf.FloorToInt(countRivets);
			// This counts rivets already moved. With 12 rivets, 8 remaining and 50 points each, it
			// gives (12 - 8) * 50 = 200.
			rivetScoreAmount = (inventory.rivets - previousRivetCount) * pointsPerRivetsLeft;
			rivetsScore.text = rivetScoreAmount.ToString("N0");
			totalScoreAmount = GameManager.instance.score + timeLeftScoreAmount + rivetScoreAmount;
			totalScore.text = totalScoreAmount.ToString("N0");
			yield return new WaitForEndOfFrame();
		}
		rivetScoreAmount = inventory.rivets * pointsPerRivetsLeft;
		rivetsScore.text = rivetScoreAmount.ToString("N0");
		totalScoreAmount = GameManager.instance.score + timeLeftScoreAmount + rivetScoreAmount;
		totalScore.text = totalScoreAmount.ToString("N0");
		skip = false;
		
		// The stored score defaults to 0, so a first positive total becomes the high score. A
		// total equal to the saved one is not rewritten.
		if (totalScoreAmount > PlayerPrefs.GetInt("world" + GameManager.instance.worldIndex + "level" + GameManager.instance.levelIndex + "score", 0))
		{
			PlayerPrefs.SetInt("world" + GameManager.instance.worldIndex + "level" + GameManager.instance.levelIndex + "score", totalScoreAmount);
			
			totalLabel.text = I2.Loc.ScriptLocalization.Get(highScoreString);
			totalLabel.color = highScoreColor;
		}
		
		// A total below twoStarScore earns 1 star, below threeStarScore 2, and otherwise 3. The
		// saved rating only ever rises, while the display shows this run's rating.
		int starRating = totalScoreAmount < GameManager.instance.level.twoStarScore ? 1 : (totalScoreAmount < GameManager.instance.level.threeStarScore ? 2 : 3);
		if (PlayerPrefs.GetInt("world" + GameManager.instance.worldIndex + "level" + GameManager.instance.levelIndex + "stars", 0) < starRating)
		{
			PlayerPrefs.SetInt("world" + GameManager.instance.worldIndex + "level" + GameManager.instance.levelIndex + "stars", starRating);
		}
		stars.Show(starRating, .75f, true);

		yield return new WaitForSeconds(.5f);
		
		AfterTally();
	}
	
	void AfterTally()
	{
		GameManager.instance.CompletedLevel();
		
		int world = GameManager.instance.worldIndex;
		int level = GameManager.instance.levelIndex;
		int avatarRivets = inventory.rivets;
		// Time is reported as 0 when the time row was hidden.
		float time = timeLeftGroup.gameObject.activeInHierarchy ? GameManager.instance.level.maxTime - HUDManager.instance.countdownTimer.finalTime : 0f;
		int respawns = GameManager.instance.numberOfRespawns;	
		
		Analytics.CustomEvent("levelComplete", new Dictionary<string, object>
		{
			{ "world", world },
			{ "level", level },
			{ "score", totalScoreAmount },
			{ "rivets", avatarRivets },
			{ "time", time },
			{ "numberOfRespawns", respawns }
		});
		// Next is enabled only when loadNextLevelOnExit is set, while restart and quit always are.
		nextLevelButton.interactable = loadNextLevelOnExit;
		restartLevelButton.interactable = true;
		quitButton.interactable = true;
		
		GameManager.instance.canShowCursor = true;
		// The selection is made after the buttons become interactable.
		PanelManager.instance.FindFirstSelectableInOpenPanel();
	}
	
	public void NextLevel()
	{
		GameManager.instance.canShowCursor = false;
		PanelManager.instance.CloseCurrent();
		HUDManager.instance.ShowInventoryBox();
		GameManager.instance.PlayNextLevel();
	}
	
	public void RestartLevel()
	{
		GameManager.instance.canShowCursor = false;
		PanelManager.instance.CloseCurrent();
		HUDManager.instance.ShowInventoryBox();
		
		GameManager.instance.Restart();
		
		int world = GameManager.instance.worldIndex;
		int level = GameManager.instance.levelIndex;

		Analytics.CustomEvent("restartLevelFromTally", new Dictionary<string, object>
		{
			{ "world", world },
			{ "level", level }
		});
	}
	
	public void QuitToMenu()
	{
		PanelManager.instance.CloseCurrent();
		HUDManager.instance.ShowInventoryBox();
		GameManager.instance.QuitToMainMenu();
	}
}
