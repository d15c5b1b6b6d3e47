/*
 * Debug hotkeys that edit saved progress through PlayerPrefs and MediaManager, finish the running
 * level, take a screenshot or toggle the FPS canvas, each only when its inspector flag is set.
 * Update polls the keyboard every frame and calls the matching public method. Level and prefs
 * cheats only write saved data, and GameManager reads that data in LoadLevelInfo at startup, so
 * the game must be restarted for them to take effect.
 */
using UnityEngine;
using System.Collections;

public class Cheats : MonoBehaviour { // for debugging
	
	/// <summary>
	/// Each flag enables one group of hotkeys; the media flag and the levels flag each cover both a
	/// lock key and an unlock key.
	/// </summary>
	[SerializeField] private bool unlockMediaCheat;
	[SerializeField] private bool unlockAllLevelsCheat;
	[SerializeField] private bool finishLevelCheat;
	[SerializeField] private bool deleteAllPrefsCheat;
	[SerializeField] private bool takeScreenShotCheat;
	[SerializeField] private bool showFPSCheat;
	
	private static string persistentDataPath = null;

	public void Start(){
		
		if(Cheats.persistentDataPath == null){
			Cheats.persistentDataPath = Application.persistentDataPath;
		}
		
	}
	
	/// <summary>
	/// Modifiers are tested with GetKey (held) and the letter with GetKeyDown, so holding a
	/// combination fires its action once per press, not every frame.
	/// </summary>
	void Update(){
		
		if(unlockMediaCheat){
			if(Input.GetKey(KeyCode.RightAlt)||Input.GetKey(KeyCode.LeftAlt)){
				if(Input.GetKeyDown(KeyCode.K)){
					LockMedia();
				}
			}
		}
		
		if(unlockMediaCheat){
			if(Input.GetKey(KeyCode.RightAlt)||Input.GetKey(KeyCode.LeftAlt)){
				if(Input.GetKeyDown(KeyCode.M)){
					UnlockMedia();
				}
			}
		}
		
		if(unlockAllLevelsCheat){
			if(Input.GetKey(KeyCode.RightAlt)||Input.GetKey(KeyCode.LeftAlt)){
				if(Input.GetKeyDown(KeyCode.L)){
					LockAllLevels();
				}
			}
		}
		
		if(unlockAllLevelsCheat){
			if(Input.GetKey(KeyCode.RightAlt)||Input.GetKey(KeyCode.LeftAlt)){
				if(Input.GetKeyDown(KeyCode.U)){
					UnlockLevels();
				}
			}
		}
		
		if(finishLevelCheat){
			if(Input.GetKey(KeyCode.RightShift)||Input.GetKey(KeyCode.LeftShift)){
				if(Input.GetKey(KeyCode.RightAlt)||Input.GetKey(KeyCode.LeftAlt)){
					if(Input.GetKeyDown(KeyCode.S)){
						CompleteLevel();
					}
				}
			}
		}
		
		
		if(deleteAllPrefsCheat){
			if(Input.GetKey(KeyCode.RightShift)||Input.GetKey(KeyCode.LeftShift)){
				if(Input.GetKey(KeyCode.RightAlt)||Input.GetKey(KeyCode.LeftAlt)){
					if(Input.GetKeyDown(KeyCode.N)){
						DeleteAllPrefs();
					}
				}
			}
		}
		
		if(takeScreenShotCheat){
			if(Input.GetKey(KeyCode.RightShift)||Input.GetKey(KeyCode.LeftShift)){
				if(Input.GetKey(KeyCode.RightAlt)||Input.GetKey(KeyCode.LeftAlt)){
					if(Input.GetKeyDown(KeyCode.C)){
						// hh is a 12-hour clock, so tt appends the AM/PM designator to keep
						// morning and afternoon captures apart.
						string screenshotPath = Application.persistentDataPath+"/RivetRampage_Screenshot_" +System.DateTime.Now.ToString("yyyy-MM-dd_hh-mm-ss-tt") + ".png";
						Application.CaptureScreenshot(screenshotPath);
						Debug.Log("Took screenshot: "+screenshotPath);
					}
				}
			}
		}
		
		if(showFPSCheat){
			if(Input.GetKey(KeyCode.RightShift)||Input.GetKey(KeyCode.LeftShift)){
				if(Input.GetKey(KeyCode.RightAlt)||Input.GetKey(KeyCode.LeftAlt)){
					if(Input.GetKeyDown(KeyCode.F)){
						ShowFPSCounter();
					}
				}
			}
		}
		
		
	}
	
	public void LockMedia(){
		Debug.Log ("Clear all unlocked media");
		MediaManager.instance.ClearPrefs();
	}
	
	public void UnlockMedia(){
		Debug.Log ("Unlocking all media");
		MediaManager.instance.UnlockAll();
	}
	
	public void DeleteAllPrefs(){
		Debug.Log ("Deleting all PlayerPrefs");
		PlayerPrefs.DeleteAll();
		HUDManager.instance.DisplayMessage("Restart game to complete cheat",6.0f);
	}
	
	public void ShowFPSCounter(){
		PanelManager.instance.fpsCanvas.gameObject.SetActive(!PanelManager.instance.fpsCanvas.gameObject.activeSelf);
	}
	
	public void LockAllLevels(){
		Debug.Log ("Locking all levels");
		UnlockLevels(false);
		HUDManager.instance.DisplayMessage("Restart game to complete cheat",6.0f);
	}
	
	public void UnlockLevels(){
		Debug.Log ("Unlocking all levels");
		UnlockLevels(true);
		HUDManager.instance.DisplayMessage("Restart game to complete cheat",6.0f);
	}
	
	/// <summary>
	/// Writes one key per level with 1-based names: worlds[0].levels[2] becomes "World1Level3".
	/// Unlocking stores 2, the value GameManager.CompletedLevel gives a finished level. Locking
	/// deletes the key so it reads back as 0, and sets the tutorial to its not-done value.
	/// </summary>
	private void UnlockLevels(bool unlock){
		for(int i = 0;i<GameManager.instance.worlds.Length;i++){
			for(int j = 0;j<GameManager.instance.worlds[i].levels.Length;j++){
				
				if(unlock){
					PlayerPrefs.SetInt("World" + (i + 1) + "Level" + (j + 1), 2);
				}else{
					PlayerPrefs.DeleteKey("World" + (i + 1) + "Level" + (j + 1));
					PlayerPrefs.SetInt ("Tutorial",1);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Controls are locked with invincibility on, and the level and timer are stopped, so the
	/// player can neither move nor die during the one-second wait before the tally.
	/// </summary>
	public void CompleteLevel(){
		Debug.Log ("Complete current level");
		HUDManager.instance.DisplayMessage(false,"Using a cheat to complete level");
		GameManager.instance.LockControls();
		GameManager.instance.level.LevelStop();
		HUDManager.instance.StopTimer(false);
		StartCoroutine(LevelExit());
	}
	
    private IEnumerator LevelExit() {
		
		// Setting Speed to 0 on every avatar animator stops any running animation before the tally
		// appears.
		Animator[] avatarAnimator = GameManager.instance.avatar.GetComponentsInChildren<Animator>();
		foreach(Animator animator in avatarAnimator){
			animator.SetFloat("Speed", 0);
		}
		yield return new WaitForSeconds(1f);
		HUDManager.instance.LevelTally();
	}
	
}
