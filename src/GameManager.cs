/*
 * Persistent game controller that loads the UI, audio, world background and level scenes
 * additively, and keeps per-level progress in the worlds array mirrored to PlayerPrefs keys named
 * "World{w}Level{l}". Level states are 0 locked, 1 unlocked and 2 completed. PlayLevel unloads or
 * loads scenes, and DelayedStart polls until the level exists before StartPlay resets the camera,
 * HUD, rivets and avatar. CompletedLevel and PlayNextLevel walk the worlds array in order to
 * unlock or start the next level. QuitToMainMenu tears the session down and returns to the menu
 * panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	
	private static GameManager _instance;
	/// <summary>
	/// When nothing is cached, the first GameManager found in the loaded scenes is used; if there
	/// is none, a new GameObject with one is created, so the getter always returns an instance.
	/// </summary>
	public static GameManager instance {
		get {
			if (Equals(_instance, null)){
				var objects = FindObjectsOfType(typeof(GameManager));
				if (objects != null && objects.Length > 0) {
                    _instance = objects[0] as GameManager;
                }
			}
			
			if (Equals(_instance, null)){
				var gameObject =  new GameObject("GameManager", typeof(GameManager));
                _instance = gameObject.GetComponent<GameManager>();
			}
			return _instance;
		}
	}
	
	[SerializeField]private bool askPassword;
	public string password;
	public bool keepSessionOpen;
	public bool useCheats;
	
	public int score;
	public float currencyMultipler;
	public bool unlocked;
	
	public Transform lastCheckpoint;
	
	public GameObject avatarPrefab;
	private GameObject levelObject;
	
	public GameLevel level;  // the current Level
	public GameBackground background; // the World class
	public BackgroundCamera backgroundCamera;
	
	
	[SerializeField] private bool useAssetBundles;
	public bool debugBypassLevels;

	public string levelIsCalled = "Level";
	[System.Serializable]
	public class Levels{
		public int[] levels;
	}
	
	public Levels[] worlds;
	public int tutorialLevelStatus;
	public int worldIndex;
	public int levelIndex;
	public int currentUnlockedWorld;
	public int currentUnlockedlevel;
	
	public GameObject avatar;
	public bool invincible;
	public int numberOfRespawns;
	
	private LevelLoader levelLoader;	
	public CameraFollow cameraFollow;
	
	public Jukebox jukebox;
	public Ambiance menuAmbiance;
	public Texture2D cursorTexture;
	
	public bool canShowCursor;
	
	public float normalCameraSize = 2;
	public float mobileCameraSize = 1.25f;
	public float debugDPI = 96;
	
	void Awake(){
		// Survives scene loads, because every later scene is loaded additively on top of this one.
		DontDestroyOnLoad(this.gameObject);
		SceneManager.LoadScene("UI",LoadSceneMode.Additive);
	}
	
	/// <summary>
	/// Runs as a coroutine so each step can wait for additively loaded scenes. Audio is loaded
	/// before the level info, the background is loaded after it, and the panels are only enabled
	/// once the jukebox exists.
	/// </summary>
	IEnumerator Start(){

		cameraFollow = Camera.main.GetComponent<CameraFollow>(); 
		canShowCursor = true;
		Cursor.SetCursor(cursorTexture, new Vector2(2.4f,1.4f), CursorMode.Auto);

		HUDManager.instance.HideInventoryBox();
		HUDManager.instance.HideScoreBox();
		HUDManager.instance.HideTimer();
		
		if(jukebox==null){
			yield return StartCoroutine(LoadAudio());
		}
		
		if(!debugBypassLevels) LoadLevelInfo();
		yield return StartCoroutine(SetBackground());
		
		if(askPassword){
			// The password screen is skipped only when keepSessionOpen is set and the SessionOpen
			// pref equals 1.
			if(!keepSessionOpen || PlayerPrefs.GetInt("SessionOpen",0)!=1){
				PanelManager.instance.initiallyOpen = PanelManager.instance.passwordScreen;
			}
		}
		
		// Nothing in this class assigns jukebox or menuAmbiance, so these loops wait until another
		// object sets them.
		while(jukebox==null){
			yield return new WaitForEndOfFrame();
		}
		
		PanelManager.instance.enabled = true;
		HUDManager.instance.HideLoadingScreen();
	}
	
	private IEnumerator LoadAudio(){
		
		SceneManager.LoadScene("audio",LoadSceneMode.Additive);

		while(jukebox==null){
			yield return new WaitForEndOfFrame();
		}

		while(menuAmbiance==null){
			yield return new WaitForEndOfFrame();
		}
		
		menuAmbiance.Play();
		
	}
	
    /// <summary>
    /// Overwrites the inspector values of worlds with saved states. worlds must have at least one
    /// entry. The current level defaults to the last level of the last world, and the last level in
    /// order whose state is 1 replaces it. Example: with two worlds of three levels and only
    /// World1Level3 saved as 1, the result is world 1, level 3; if no level is 1, it stays at world
    /// 2, level 3.
    /// </summary>
    private void LoadLevelInfo() {
        tutorialLevelStatus = PlayerPrefs.GetInt("Tutorial",1);
        currentUnlockedWorld = worlds.Length;
        currentUnlockedlevel = worlds[worlds.Length-1].levels.Length;
        for(int w = 0;w<worlds.Length;w++){
            for(int i = 0;i<worlds[w].levels.Length;i++){
                int levelstate = PlayerPrefs.GetInt("World" + (w+1) + "Level" + (i+1),0);
                if(levelstate==1){
                    currentUnlockedWorld = w+1;
                    currentUnlockedlevel = i+1;
                }
                worlds[w].levels[i] = levelstate;
            }
        }
    }
	
	private IEnumerator SetBackground() {
		// The world last picked from a menu, read from the lastSelectedWorld pref, falls back to
		// worldIndex.
		yield return StartCoroutine(SetBackground(PlayerPrefs.GetInt("lastSelectedWorld",worldIndex),true));
	}
	
	private IEnumerator SetBackground(int world,bool moveBackgroundCameraToFront) {
		if(background==null){
			SceneManager.LoadScene("World" + world + "Background",LoadSceneMode.Additive);
            // FindObjectOfType is polled once per frame until the loaded scene's GameBackground
            // exists. worldIndex is only updated when a scene was actually loaded.
            while (background == null) {
				background = (GameBackground)FindObjectOfType(typeof(GameBackground));
                yield return new WaitForEndOfFrame();
            }
			worldIndex = world;
        }
		
		if(backgroundCamera==null) backgroundCamera = (BackgroundCamera)FindObjectOfType(typeof(BackgroundCamera));

		if(backgroundCamera!=null){
			if(moveBackgroundCameraToFront){
				backgroundCamera.MoveInFrontOfMain();
			}
		}
	}
	
	private IEnumerator LoadLevel() {
		yield return StartCoroutine(LoadLevel(worldIndex,levelIndex));
	}
	
	private IEnumerator LoadLevel(int world, int targetLevel) {
		if(level==null){
			
			// Level 0 is the tutorial, so PlayTutorial loads the scene "World1Level0".
			SceneManager.LoadScene("World" + world + "Level"+targetLevel,LoadSceneMode.Additive);
			
            while (level == null) {
                yield return new WaitForEndOfFrame();
				level = (GameLevel)FindObjectOfType(typeof(GameLevel));
            }
        }
    }
    
	public void PlayTutorial(){
		PlayLevel(1,0);
	}
	
	public void PlayFirstLevel() {
		if(tutorialLevelStatus == 1){
			tutorialLevelStatus = 2;
		}
		PlayerPrefs.SetInt ("Tutorial", 2);
		// Unlocks World1Level1 only if it is still locked, so a level already completed keeps its
		// state of 2.
		if(worlds[0].levels[0]==0){
			worlds[0].levels[0]=1;
			PlayerPrefs.SetInt("World1Level1",1);
			currentUnlockedWorld = 1;
			currentUnlockedlevel = 1;
		}
		PlayLevel(1,1);
	}
	
	public void PlayLevel(int targetWorld,int targetLevel) {
		if(jukebox!=null){
			jukebox.FadeOut(0.25f);
		}
		
		HUDManager.instance.HideMessage();
		HUDManager.instance.HideScoreBox();
		HUDManager.instance.HideTimer();
		HUDManager.instance.ShowLoadingScreen();
		
		// These checks compare the target with the old worldIndex and levelIndex, so they must run
		// before the indexes are updated below. The same world keeps its background, and the same
		// level keeps its level scene.
		if((background!=null)&&(targetWorld!=worldIndex)){
			Destroy(background.gameObject);
			background = null;
		}
		
		if(background==null){
			StartCoroutine(SetBackground(targetWorld,false));
		}

		if(level!=null){
			if(targetWorld!=worldIndex || targetLevel!=levelIndex){
				Destroy(level.gameObject);
				level = null;
			}
		}
		
		worldIndex=targetWorld;
		levelIndex=targetLevel;
		
		if(level==null){
			// The loads are started but not awaited; DelayedStart waits for the level before play
			// begins.
			StartCoroutine(LoadLevel(worldIndex,levelIndex));
        }
		
		if(avatar!=null){
			avatar.SendMessage("LevelReset", SendMessageOptions.DontRequireReceiver);
		}
		
		StartCoroutine(DelayedStart());
    }
	
	public void CompletedLevel(){
		
		// Completing the tutorial (level 0) only records the tutorial as done; other levels move
		// from state 1 to 2.
		if(levelIndex==0){
			if(tutorialLevelStatus == 1){
				tutorialLevelStatus = 2;
			}
			PlayerPrefs.SetInt ("Tutorial", 2);
		}else{
			if(worlds[worldIndex-1].levels[levelIndex-1]==1){
				worlds[worldIndex-1].levels[levelIndex-1]=2;
				PlayerPrefs.SetInt ("World" + worldIndex + "Level" + levelIndex, 2);
			}
		}
		
		int newWorld = worldIndex;
		int newLevel = levelIndex;
		
		// Example with two worlds of three levels: from world 1 level 3, newLevel reaches 4 = 3+1,
		// so play moves to world 2 level 1. From world 2 level 3, newWorld reaches 3 = 2+1 and
		// nothing is unlocked. From the tutorial (1, 0), World1Level1 is next.
		if(++newLevel == worlds[worldIndex-1].levels.Length +1 ){
			if(++newWorld == worlds.Length + 1 ){
				return;
			}
			newLevel = 1;
		}
		
		// Only a locked level is promoted to 1, so replaying an earlier level never downgrades a
		// completed one.
		if(worlds[newWorld-1].levels[newLevel-1]==0){
			worlds[newWorld-1].levels[newLevel-1]=1;
			PlayerPrefs.SetInt("World" + newWorld + "Level" + newLevel,1);
			currentUnlockedWorld = newWorld;
			currentUnlockedlevel = newLevel;
		}
    }
    
	public void PlayNextLevel() {
		int newWorld = worldIndex;
		int newLevel = levelIndex;
		
		// Same stepping as CompletedLevel; past the last world it returns to the menu and opens
		// the credits.
		if(++newLevel == worlds[worldIndex-1].levels.Length +1 ){
			if(++newWorld == worlds.Length + 1 ){
				QuitToMainMenu(true);
				return;
			}
			// The background is cleared here so PlayLevel loads the next world's background.
			Destroy(background.gameObject);
			background = null;
			newLevel = 1;
		}
		
		PlayLevel(newWorld, newLevel);
	}
	
	public void PlayCurrentLevel() {
		PlayLevel(currentUnlockedWorld,currentUnlockedlevel);
	}
	
    public void Restart(){
		StartPlay(true);
	}
	
	public void StartPlay(){
		StartPlay(false);
	}
	
	/// <summary>
	/// Needs level to be loaded. Camera follow is disabled while the camera is repositioned and its
	/// bounds are set, then enabled again according to the level's flag.
	/// </summary>
	public void StartPlay(bool reset) {
		
		canShowCursor = false;
		
		if(backgroundCamera!=null){
			backgroundCamera.MoveBehindMain();
		}
		
		HUDManager.instance.HideScoreBox();
		HUDManager.instance.StopTimer();
		HUDManager.instance.HideTimer();
		HUDManager.instance.ShowInventoryBox();

		score = 0;
		
		level.LevelRestart();
		level.BroadcastMessage("LevelReset", SendMessageOptions.DontRequireReceiver);
		cameraFollow.enabled = false;
		
		Camera.main.transform.position = new Vector3(level.initialCameraPos.x, level.initialCameraPos.y, Camera.main.transform.position.z);
		cameraFollow.Reset();
		cameraFollow.minXAndY = level.initialCameraMinXandY;
		cameraFollow.maxXAndY = level.initialCameraMaxXandY;
		cameraFollow.objectOffset = level.objectOffset;
		
		cameraFollow.facingRight = true;
		
		cameraFollow.enabled = level.activateCameraFollowOnStart;
		
		HUDManager.instance.Reset();
		
		if(reset){
			avatar.SendMessage("LevelReset", SendMessageOptions.DontRequireReceiver);
			// Stops every coroutine on this component, such as a pending DelayedReset, so an
			// earlier scheduled reset cannot restart play again.
			StopAllCoroutines();
		}

		level.BroadcastMessage("ActivateSpawners", SendMessageOptions.DontRequireReceiver);
		
		// Each new start or restart spawns the avatar at the level's spawn point, not at a
		// checkpoint it reached earlier.
		lastCheckpoint = level.spawnPoint;
		
		RivetManager.instance.maxFreeRivets = level.maxFreeRivets;
		RivetManager.instance.bolts = level.bolts;
		RivetManager.instance.ResetRivetCounter();
		level.BroadcastMessage("RedrawRivets", SendMessageOptions.DontRequireReceiver);
		
		numberOfRespawns = 0;
		
		SpawnAvatar();
		
		if(jukebox!=null){
			if(level.music!=null){
				jukebox.LoadClip(level.randomMusicPlay,true,level.music,level.pauseBetweenClips);
			}else{
				jukebox.LoadClip(level.randomMusicPlay,true);
			}
			jukebox.FadeIn(0.5f);
		}
		
		level.PlayIntro();
		
		if(!enabled){
			enabled = true;
		}
	}
	
	public void AddScore(int amount){
		score+=amount;
		HUDManager.instance.UpdateScoreBox();
	}
	
	/// <summary>
	/// Returns the zoom ratio against normalCameraSize: with the normal size 2 and newSize 1.25, it
	/// returns 0.625.
	/// </summary>
	public float SetCameraSize(float newSize, bool resizeBackgroundCam){
		Camera.main.orthographicSize = newSize;
		if(resizeBackgroundCam){
			backgroundCamera.GetComponent<Camera>().orthographicSize = newSize;
		}
		return newSize/normalCameraSize;
	}
	
	
	
	
	/// <summary>
	/// The first spawn creates the avatar. Later spawns reuse it: it is reactivated, detached from
	/// any parent, made non-kinematic, its colliders are enabled and its crane-exit animation is
	/// cleared. Both paths end with the level's AvatarRespawn.
	/// </summary>
	private void SpawnAvatar() {
		if(avatar==null){
			avatar = Instantiate(avatarPrefab, lastCheckpoint.position, Quaternion.identity);
			avatar.GetComponent<Inventory>().RedrawInventory();
			
		}else{
			
			if(!avatar.activeInHierarchy){
				avatar.SetActive(true);
			}
			avatar.transform.position = lastCheckpoint.position;
			avatar.transform.parent = null;
			Rigidbody2D avatarRB = avatar.GetComponent<Rigidbody2D>();
			avatarRB.isKinematic = false;
			
			Collider2D[] avatarColliders = avatar.GetComponentsInChildren<Collider2D>();
			foreach(Collider2D collider in avatarColliders){
				collider.enabled = true;
			}
			
			Animator[] avatarAnimator = instance.avatar.GetComponentsInChildren<Animator>();
			foreach(Animator animator in avatarAnimator){
				animator.SetBool("CraneExit",false);
			}
			
			SpriteCharacter2D spriteCharacter = avatar.GetComponent<SpriteCharacter2D>();
			spriteCharacter.Unstick();
		}
		
		level.AvatarRespawn();
		
	}
	
	public void LockControls(){
		LockControls(true,true);
	}
	
	public void UnlockControls(){
		LockControls(false,false);
	}
	
	/// <summary>
	/// Without an avatar, nothing changes, including invincible.
	/// </summary>
	public void LockControls(bool lockControls,bool safe){
		if(avatar!=null){
			SpriteCharacter2DUserControl control = avatar.GetComponent<SpriteCharacter2DUserControl>();
			control.enabled = !lockControls;
			invincible = safe;
		}
	}
	
    public void RespawnAvatar() {
		numberOfRespawns++;
		// A restart goes through StartPlay, which sets numberOfRespawns back to 0.
		if(level.restartOnKill){
			Restart();
		}else{
        	SpawnAvatar();
		}
    }
	
    public IEnumerator DelayedReset(float duration) {
        yield return new WaitForSeconds(duration);
        StartPlay(true);
    }
	
	public IEnumerator DelayedStart() {
		// The background is awaited only when useAssetBundles is set; the level is always awaited.
		while(level==null || (background==null && useAssetBundles)) {
            yield return new WaitForEndOfFrame();
        }
		
		if(menuAmbiance!=null){
			menuAmbiance.Stop();
		}
		level.BroadcastMessage("AmbiancePlay", SendMessageOptions.DontRequireReceiver);
        StartPlay();
    }
    
	public void QuitToMainMenu() {
		QuitToMainMenu(false);
	}
	
	public void QuitToMainMenu(bool showcredits) {
		
		if(jukebox!=null){
			jukebox.FadeOut(0.25f);
		}
		if(backgroundCamera!=null){
			backgroundCamera.MoveInFrontOfMain();
		}
		if(level!=null){
			cameraFollow.transform.position = new Vector3(level.initialCameraPos.x, level.initialCameraPos.y, instance.cameraFollow.transform.position.z);
		
			level.StopAllCoroutines();
		
		
			level.BroadcastMessage("LevelReset", SendMessageOptions.DontRequireReceiver);
			level.BroadcastMessage("AmbianceStop", SendMessageOptions.DontRequireReceiver);
		}
		Camera.main.SendMessage("LevelReset", SendMessageOptions.DontRequireReceiver);
		
		cameraFollow.objectOffset = Vector2.zero;
		
		cameraFollow.enabled = false;
		
		// After Destroy, Unity's null comparison makes avatar test as null, so the next
		// SpawnAvatar creates a new one.
		Destroy(avatar);

		HUDManager.instance.Reset();
		HUDManager.instance.HideInventoryBox();
		HUDManager.instance.HideScoreBox();
		HUDManager.instance.StopTimer();
		HUDManager.instance.HideTimer();
		HUDManager.instance.HideSkipMessage();
		
		if(jukebox!=null){
			jukebox.LoadClip(jukebox.randomize,true);
			jukebox.FadeIn(0.5f);
		}
		
		if(menuAmbiance!=null){
			menuAmbiance.Play();
		}
		canShowCursor = true;
		
		PanelManager.instance.initiallyOpen = PanelManager.instance.mainMenu;
		
		// For credits, mainMenu is stored as lastPanel before the credits screen is opened.
		if(showcredits){
			PanelManager.instance.lastPanel = PanelManager.instance.mainMenu;
			PanelManager.instance.OpenPanel(PanelManager.instance.creditsScreen);
		}else{
			PanelManager.instance.OpenPanel(PanelManager.instance.initiallyOpen);
		}
		
    }
	
	
}
