/*
 * Builds a playable game scene by hand and drives it with simulated triggers, time, keys and
 * touches. The scene holds a game manager, jukebox, level with its exit, player avatar, HUD,
 * panels and the level-complete tally. Results are checked in UI text, component state and saved
 * PlayerPrefs. Play builds everything inside Host.Load and keeps the pieces in the instance
 * fields; Level, called from Play or from a scene callback, replaces level and exit so later
 * helpers act on the newest level. Finish, Tally, Player and Controls read those fields, so a test
 * calls Play before using them. Level progress is kept in prefs per level, which the tests read as
 * 1 for open and 2 for completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// Filled in by Play during Host.Load, with level and exit set by Level; they stay null until
	/// then, and xUnit gives each test a fresh instance.
	/// </summary>
	GameManager gm;
	HUDManager hud;
	GameLevel level;
	GameObject avatar;
	ExitTrigger exit;
	LevelTally tally;
	CountdownTimer timer;

	// Wires what a scene would; each engine part on a child of its own.
	static T Wire<T>(T c) where T : Component { return Wire(c, Part); }

	/// <summary>
	/// Part factory handed to Wire: a Transform request gets a bare named child under parent, a
	/// concrete namespaced component type gets a child carrying that component, and anything else
	/// gets null so nothing is built.
	/// </summary>
	static object Part(Type type, string name, Transform parent)
	{
		if (type == typeof(Transform)) return Make(name, parent).transform;
		// Non-component, namespace-less and abstract types are declined with null; only concrete
		// components declared in a namespace, such as the UnityEngine.UI ones, get an object.
		if (!typeof(Component).IsAssignableFrom(type) || type.Namespace == null || type.IsAbstract) return null;
		var go = Make(name, parent, type);
		// Buttons and horizontal layout groups also get a Text and an Image child, so each of
		// these parts has both beneath it.
		if (type == typeof(Button) || type == typeof(HorizontalLayoutGroup)) { Make<Text>("Text", go.transform); Make<Image>("Image", go.transform); }
		return go.GetComponent(type);
	}

	/// <summary>
	/// Builds the player: physics body and box collider, audio, animator, inventory, girder
	/// building and the sprite character with its user control, tagged "Player", plus the three
	/// named check transforms and the sprite and hat children.
	/// </summary>
	static GameObject Avatar()
	{
		var a = Make("Avatar", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(Animator), typeof(Inventory),
			typeof(BuildPlatform), typeof(SpriteCharacter2D), typeof(SpriteCharacter2DUserControl));
		a.tag = "Player";
		foreach (var n in new[] { "GroundCheck", "CeilingCheck", "WallCheck" }) Make(n, a.transform);
		Make<SpriteSnap>("Sprite", a.transform);
		var inventory = a.GetComponent<Inventory>();
		// The inventory's item list and hat renderer are assigned here, not by scene data; the
		// list starts empty.
		inventory.miscItems = new List<MiscItemCollectible>();
		inventory.hardhatSprite = Make<SpriteRenderer>("Hat", a.transform);
		return a;
	}

	// The booted game with a level in it (world sizes as given), its HUD, panels and tally; play started when asked.
	void Play(float maxTime, int[] worlds, Action extra = null, bool start = true)
	{
		// An empty "UI" scene is registered, since this method builds the UI objects itself inside
		// the load below.
		Host.Scene("UI", () => { });
		// Marks the first level open before the game starts.
		PlayerPrefs.SetInt("World1Level1", 1);
		Host.Load(() =>
		{
			Make<EventSystem>("EventSystem");
			Make("Camera", null, typeof(Camera), typeof(CameraFollow)).tag = "MainCamera";
			gm = Make<GameManager>("GameManager");
			// One Levels entry per world, sized by the given level count with every state zero;
			// for example {1, 1} gives two worlds of one level each.
			gm.worlds = worlds.Select(n => new GameManager.Levels { levels = new int[n] }).ToArray();
			gm.jukebox = Make<Jukebox>("Jukebox");
			gm.jukebox.defaultClips = new AudioClip[0];
			gm.background = Make<GameBackground>("Background");
			gm.level = Level("World1Level1", maxTime);
			gm.avatar = avatar = Avatar();
			// World and level indexes are 1-based here, matching PlayLevel(1, 1) below.
			gm.worldIndex = gm.levelIndex = 1;
			var ui = Make<Canvas>("UI").transform;
			hud = Wire(Make<HUDManager>("HUD", ui));
			hud.countdownTimer = timer = Timer(ui);
			hud.pauseButton = Make<PauseButton>("Pause", ui);
			var panels = Make<PanelManager>("Panels", ui);
			var box = panels.inventoryBox = Make("Inventory", ui, typeof(Image), typeof(InventoryBox)).GetComponent<InventoryBox>();
			// Eight inventory slots, each an Image with a Count Text child; GetComponentInParent
			// from the Text walks up to the slot Image, which is what the array stores.
			Host.Set(box, "imageSlots", N(8, i => Make<Text>("Count", Make<Image>("Slot", box.transform).transform).GetComponentInParent<Image>()));
			Host.Set(box, "images", new Sprite[15]);
			panels.mainMenu = Panel("Menu", ui);
			panels.fpsCanvas = Make<Canvas>("FPS", ui);

			// The tally panel carries the animator and LevelComplete and starts inactive, so it
			// only shows when a level ends.
			var panel = Make("Tally", ui, typeof(Animator), typeof(LevelComplete));
			panel.SetActive(false);
			hud.levelTally = tally = Wire(panel.GetComponent<LevelTally>());
			// Off in the scene: LevelComplete turns it on as the panel opens.
			tally.enabled = false;
			// Fill takes name-value pairs; scoring is 10 points per whole second left and 5 per
			// rivet, so 49.7 s and 7 rivets add 490 + 35.
			Fill(tally, "rivetString", new[] { "Rivets", "Bolts" }, "rivetSprites", new Sprite[2], "pointsPerSecondsLeft", 10, "pointsPerRivetsLeft", 5);
			var stars = Make<StarDisplay>("Stars", panel.transform);
			Host.Set(stars, "stars", N(3, i => Make<Image>("Star", stars.transform)));
			Host.Set(tally, "stars", stars);
			var complete = Wire(hud.levelComplete = panel.GetComponent<LevelComplete>());
			// One AnimatedBuilding per world, each with a ghost object and one floor Image step
			// per level of that world.
			Host.Set(complete, "worlds", worlds.Select(n =>
			{
				var b = Make<AnimatedBuilding>("Building", panel.transform);
				b.ghostVersion = Make("Ghost", panel.transform);
				b.levels = N(n, i => new AnimatedBuilding.Steps { steps = new[] { Make<Image>("Floor", b.transform) } });
				return b;
			}).ToArray());
			var crane = Make("Crane", panel.transform, typeof(CanvasGroup), typeof(FadeCanvasGroup), typeof(ConstructionVisuals)).GetComponent<ConstructionVisuals>();
			// The crane gets three stage transforms; LevelCompleteAndTally expects the first to be
			// active after a completion.
			Host.Set(crane, "craneStages", N(3, i => Make<RectTransform>("Stage", crane.transform)));
			Host.Set(complete, "constructionTower", new[] { crane });
			Host.Set(complete, "fireworks", new[] { Make<ParticleSystem>("Fireworks", panel.transform) });
			// Runs inside the same load, so a test's extra objects exist before the first frame
			// and take part in startup.
			extra?.Invoke();
		});
		// One frame lets the loaded objects start before any level is played.
		Host.Frame();
		// With start false the game is left booted without a level being played, for tests that
		// call PlayLevel or the HUD themselves.
		if (!start) return;
		gm.PlayLevel(1, 1);
		// 0.3 s of play elapses, so with maxTime 65 the timer holds 64.7 s, shown as 1:04.
		Host.Run(0.3f);
	}

	/// <summary>
	/// Makes the level object named after its scene, with the given time limit and an exit trigger
	/// child, and stores both in the fields; LevelCompleteAndTally calls it again from a scene
	/// callback so later helpers use the next level's exit.
	/// </summary>
	GameLevel Level(string name, float maxTime)
	{
		level = Wire(Make<GameLevel>(name));
		level.maxTime = maxTime;
		exit = Make("Exit", level.transform, typeof(BoxCollider2D), typeof(ExitTrigger)).GetComponent<ExitTrigger>();
		return level;
	}

	// Reaches the exit and waits for the tally to end.
	void Finish()
	{
		// SendMessage calls the exit's trigger handler directly with the player's collider, so no
		// physics contact is needed.
		exit.SendMessage("OnTriggerEnter2D", Player);
		AwaitTally();
	}

	/// <summary>
	/// The tally counts as done once its quit button turns interactable; this waits up to 15
	/// simulated seconds and fails the test if that never happens.
	/// </summary>
	void AwaitTally() { Assert.True(Host.Until(() => Host.Get<Button>(tally, "quitButton").interactable, 15)); }

	// The tally of a level ended with this score and time left, closed again.
	void Tally(int score, float left)
	{
		gm.score = score;
		timer.finalTime = left;
		hud.LevelTally();
		AwaitTally();
		PanelManager.instance.CloseCurrent();
	}

	string Message(bool big = false) { return Host.Get<Text>(hud, big ? "bigMessageBox" : "messageBox").text; }
	Collider2D Player { get { return avatar.GetComponent<Collider2D>(); } }
	/// <summary>
	/// Whether player input is on; tests use it to see when a message, timeout or level end locks
	/// the avatar and when it is freed.
	/// </summary>
	bool Controls { get { return avatar.GetComponent<SpriteCharacter2DUserControl>().enabled; } }

	[Fact]
	public void TriggersAndMessages()
	{
		MessageTrigger messages = null;
		TriggerTrigger trigger = null;
		InfoBox info = null;
		SpriteRenderer branch = null;
		Collider2D wall = null;
		Play(0, new[] { 1 }, () =>
		{
			messages = Make("Messages", level.transform, typeof(BoxCollider2D), typeof(MessageTrigger)).GetComponent<MessageTrigger>();
			// Two messages but only one duration and no pauses; controls are locked while they
			// show.
			Fill(messages, "messageToDisplay", new[] { "Mind<br>the gap", "Out of Time 2" }, "duration", new[] { 1f }, "pauseDuration", new float[0], "lockControls", true);
			trigger = Make("Switch", level.transform, typeof(BoxCollider2D), typeof(TriggerTrigger)).GetComponent<TriggerTrigger>();
			Host.Set(trigger, "triggers", new[] { messages.GetComponent<Collider2D>(), wall = Make<BoxCollider2D>("Wall", level.transform) });
			Host.Set(trigger, "playMessageTriggers", true);
			info = Make<InfoBox>("Info", level.transform);
			Make<Animator>("Pulse", info.transform);
			info.panel = Make<Animator>("InfoPanel");
			Fill(exit, "requirePineBranch", true, "pineBranchMessage", "Bring the pine branch", "pineBranchSprite", branch = Make<SpriteRenderer>("Branch", exit.transform));
		});
		// The switch holds its listed colliders off until it is entered; entering turns the wall
		// on and, through playMessageTriggers, starts the message trigger.
		Assert.False(wall.enabled);
		trigger.SendMessage("OnTriggerEnter2D", Player);
		Assert.True(wall.enabled);
		Host.Run(0.1f);
		// The <br> in the message text is shown as a line break.
		Assert.Equal("Mind\nthe gap", Message());
		Assert.False(Controls);
		Host.Run(1);
		// After the first message's 1 s the second entry takes over, and controls only return once
		// it too has run about a second.
		Assert.Equal("Try again.", Message());
		Host.Run(1);
		Assert.True(Controls);

		info.SendMessage("OnTriggerEnter2D", Player);
		Assert.True(info.panel.GetBool("Open"));
		// Entering the info box opens its panel and stops the pulse animator on its first child by
		// setting that animator's speed to 0.
		Assert.Equal(0, info.transform.GetChild(0).GetComponent<Animator>().speed);

		// Without the branch the exit only shows its message and leaves the branch sprite hidden.
		exit.SendMessage("OnTriggerEnter2D", Player);
		Assert.Equal("Bring the pine branch", Message());
		Assert.False(branch.enabled);
		var inventory = avatar.GetComponent<Inventory>();
		inventory.AddPineBranch();
		// With the branch the exit takes it from the inventory, shows the sprite and ends the
		// level: big message, locked controls, the victory trigger and, some seconds later, the
		// tally as the open panel.
		exit.SendMessage("OnTriggerEnter2D", Player);
		Assert.True(branch.enabled);
		Assert.False(inventory.pineBranch);
		Assert.Equal("You did it!", Message(true));
		Assert.False(Controls);
		Host.Run(0.6f);
		Assert.Equal("Victory", avatar.GetComponent<Animator>().lastTrigger);
		Host.Run(4);
		Assert.Equal(tally.GetComponent<Animator>(), PanelManager.instance.CurrentPanel);
	}

	[Fact]
	public void TimerCountsDownAndRestarts()
	{
		Play(65, new[] { 1 });
		var text = timer.GetComponent<Text>();
		Assert.Equal("1:04", text.text);
		// Ten added seconds show after one frame and set the animator's Bump flag.
		timer.AddTime(10);
		Host.Frame();
		Assert.Equal("1:14", text.text);
		Assert.True(timer.GetComponent<Animator>().GetBool("Bump"));

		// The 65 s limit plus the 10 added run out about 75 s in; the window allows for the start
		// offset and frame steps.
		Assert.True(Host.Until(() => !Controls, 76));
		Assert.InRange(Time.time, 75.1f, 75.4f);
		Assert.Equal("0:00", text.text);
		Assert.Equal("Out of time!", Message(true));
		Assert.Equal("Try again.", Message());
		// While waiting for controls to return, the timer's alpha is sampled; it takes only the
		// values 0 and 1, so the timer blinks before the level restarts.
		var alphas = new HashSet<float>();
		Assert.True(Host.Until(() => { alphas.Add(timer.GetComponent<CanvasGroup>().alpha); return Controls; }, 6));
		Assert.Equal(new HashSet<float> { 0, 1 }, alphas);
		// The restart shows the full 65 s limit again, without the 10 s that were added.
		Assert.Equal("1:05", text.text);
		Assert.True(timer.enabled);
	}

	[Fact]
	public void LevelCompleteAndTally()
	{
		AudioSource ticker = null;
		// The ticker with SetTicker is the source watched for playing while the tally counts up.
		Play(60, new[] { 1, 1 }, () => ticker = Make("Ticker", null, typeof(AudioSource), typeof(SetTicker)).GetComponent<AudioSource>());
		// 4410 samples at 44100 Hz make a 0.1 s tick.
		ticker.clip = AudioClip.Create("tick", 4410, 1, 44100, false);
		level.twoStarScore = 1000;
		level.threeStarScore = 2000;
		var complete = hud.levelComplete;
		var crane = Host.Get<ConstructionVisuals[]>(complete, "constructionTower")[0];
		gm.AddScore(800);
		avatar.GetComponent<Inventory>().AddRivet(7);
		// 10 s pass, so about 49.7 s remain when the exit is reached.
		Host.Run(10);
		bool ticked = false;
		exit.SendMessage("OnTriggerEnter2D", Player);
		// ticked latches once the ticker has played at any point, since the tick may stop before
		// the quit button turns interactable.
		Assert.True(Host.Until(() => (ticked |= ticker.isPlaying) && Host.Get<Button>(tally, "quitButton").interactable, 15));

		float left = timer.finalTime;
		Assert.InRange(left, 49.5f, 50);
		// Worked example: with 49.7 s left, 800 + 49 * 10 + 7 * 5 = 1325, which is both shown in
		// N0 format and saved.
		int total = 800 + (int)left * 10 + 7 * 5;
		Assert.Equal(total.ToString("N0"), Host.Get<Text>(tally, "totalScore").text);
		Assert.Equal(total, PlayerPrefs.GetInt("world1level1score"));
		// Best time is the time used: maxTime minus the time left.
		Assert.Equal(60 - left, PlayerPrefs.GetFloat("world1level1besttime"), 3);
		// 1325 is at least 1000 but under 2000, so two stars.
		Assert.Equal(2, PlayerPrefs.GetInt("world1level1stars"));
		// The level becomes completed (2), and because world 1 has only one level, the first level
		// of world 2 opens (1).
		Assert.Equal(new[] { 2, 1 }, new[] { PlayerPrefs.GetInt("World1Level1"), PlayerPrefs.GetInt("World2Level1") });
		// The levelComplete analytics event carries the same total.
		var e = UnityEngine.Analytics.Analytics.events.Single(a => a.name == "levelComplete");
		Assert.Equal(total, e.data["score"]);
		// The completion panel lights this level's floor, activates the first crane stage, plays
		// fireworks and allows the next level.
		Assert.True(Host.Get<AnimatedBuilding[]>(complete, "worlds")[0].levels[0].steps[0].enabled);
		Assert.True(crane.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(Host.Get<ParticleSystem[]>(complete, "fireworks")[0].isPlaying);
		Assert.True(Host.Get<Button>(tally, "nextLevelButton").interactable);

		// Restart closes the panel, resets the score to 0 and gives back the timer and controls.
		tally.RestartLevel();
		Host.Run(0.3f);
		Assert.Null(PanelManager.instance.CurrentPanel);
		Assert.Equal(0, gm.score);
		Assert.True(timer.enabled && Controls);

		bool loaded = false;
		// World 2's background and level scenes; the level callback rebuilds level and exit
		// through Level, so the second Finish below uses the new exit.
		Host.Scene("World2Background", () => Make<GameBackground>("Background2"));
		Host.Scene("World2Level1", () => { loaded = true; Level("World2Level1", 0); });
		Finish();
		tally.NextLevel();
		Assert.True(Host.Until(() => loaded && Controls, 2));
		Assert.Equal(2, gm.worldIndex);
		// Finishing world 2's level and quitting opens the main menu and destroys the avatar,
		// which Unity's == then reports as null.
		Finish();
		tally.QuitToMenu();
		Host.Frame();
		Assert.Equal(PanelManager.instance.mainMenu, PanelManager.instance.CurrentPanel);
		Assert.True(avatar == null);
	}

	/// <summary>
	/// Looped ambiance source with the given clip; the flag named by the caller, such as
	/// registerWithGameManager or followAvatar, is set true.
	/// </summary>
	static Ambiance Sound(string name, Transform parent, AudioClip clip, string flag)
	{
		var a = Make(name, parent, typeof(AudioSource), typeof(Ambiance));
		var source = a.GetComponent<AudioSource>();
		source.clip = clip;
		source.loop = true;
		Host.Set(a.GetComponent<Ambiance>(), flag, true);
		return a.GetComponent<Ambiance>();
	}

	[Fact]
	public void MusicAndAmbience()
	{
		// 2000 samples at 1000 Hz make a 2 s menu clip; the song is 1 s.
		var menu = AudioClip.Create("menu", 2000, 1, 1000, false);
		var song = AudioClip.Create("song", 1000, 1, 1000, false);
		Ambiance lobby = null, site = null;
		GameObject options = null;
		// start false keeps the game in its booted state, so the menu music can be checked before
		// PlayLevel.
		Play(0, new[] { 1 }, () =>
		{
			gm.jukebox.defaultClips = new[] { menu };
			level.music = new[] { song };
			level.pauseBetweenClips = 0.5f;
			lobby = Sound("Lobby", null, menu, "registerWithGameManager");
			site = Sound("Site", level.transform, song, "followAvatar");
			options = Make("Options", null, typeof(SetJukeboxLoop));
			Host.Set(options.GetComponent<SetJukeboxLoop>(), "resetOnDisable", true);
			options.SetActive(false);
		}, false);
		var source = gm.jukebox.GetComponent<AudioSource>();
		// The ambiance flagged registerWithGameManager is the one stored as menuAmbiance.
		Assert.Same(lobby, gm.menuAmbiance);
		Assert.True(source.isPlaying && source.loop && source.clip == menu);

		gm.PlayLevel(1, 1);
		float low = 1;
		// Switching to the level fades the jukebox: low keeps the lowest volume seen, which must
		// reach 0 before the song plays at volume 1.
		Assert.True(Host.Until(() => { low = Mathf.Min(low, source.volume); return source.clip == song && source.volume == 1; }, 2));
		Assert.Equal(0, low);
		Assert.False(source.loop);
		// The 1 s song ends, then the level's 0.5 s pause holds: silent after 0.3 s, playing again
		// after 0.6 s.
		Assert.True(Host.Until(() => !source.isPlaying, 1.1f));
		Host.Run(0.3f);
		Assert.False(source.isPlaying);
		Host.Run(0.3f);
		Assert.True(source.isPlaying);
		Assert.True(site.GetComponent<AudioSource>().isPlaying);
		// The followAvatar ambiance moves to the avatar's position within 0.1 s.
		avatar.transform.position = new Vector3(3, 4, 0);
		Host.Run(0.1f);
		Assert.Equal(new Vector3(3, 4, 0), site.transform.position);

		// Enabling SetJukeboxLoop clears keepPlaying; disabling it with resetOnDisable sets it
		// back.
		options.SetActive(true);
		Assert.False(gm.jukebox.keepPlaying);
		options.SetActive(false);
		Assert.True(gm.jukebox.keepPlaying);

		// Quitting restarts the menu ambiance, stops the level's ambiance and puts the jukebox
		// back on the looped menu clip at full volume.
		gm.QuitToMainMenu();
		Host.Run(1);
		Assert.True(lobby.GetComponent<AudioSource>().isPlaying);
		Assert.False(site.GetComponent<AudioSource>().isPlaying);
		Assert.True(source.clip == menu && source.loop && source.volume == 1);
	}

	/// <summary>
	/// Keys go down for one frame and up for the next, so each cheat sees a complete press.
	/// </summary>
	static void Press(params KeyCode[] keys)
	{
		foreach (var k in keys) Host.Key(k, true);
		Host.Frame();
		foreach (var k in keys) Host.Key(k, false);
		Host.Frame();
	}

	[Fact]
	public void CheatKeys()
	{
		MediaManager media = null;
		GameObject[] buttons = null;
		// One world of two levels, every cheat enabled, a hidden gallery of two media items, and
		// two cheat buttons, the second under a parent that starts inactive.
		Play(60, new[] { 2 }, () =>
		{
			var cheats = Make<Cheats>("Cheats");
			foreach (var f in new[] { "unlockMediaCheat", "unlockAllLevelsCheat", "finishLevelCheat", "deleteAllPrefsCheat", "takeScreenShotCheat", "showFPSCheat" })
				Host.Set(cheats, f, true);
			media = Make<MediaManager>("Media");
			var gallery = Make("Gallery");
			gallery.SetActive(false);
			media.mediaItems = N(2, i => Make<MediaListItem>("Item", gallery.transform)).ToList();
			buttons = N(2, i => Make<CheatButton>("Cheat", Make("Menu" + i).transform).gameObject);
			buttons[1].transform.parent.gameObject.SetActive(false);
		});
		var alt = KeyCode.LeftAlt;
		var shift = KeyCode.RightShift;
		// Alt+U marks both levels completed and asks for a restart.
		Press(alt, KeyCode.U);
		Assert.Equal(new[] { 2, 2 }, new[] { PlayerPrefs.GetInt("World1Level1"), PlayerPrefs.GetInt("World1Level2") });
		Assert.Equal("Restart game to complete cheat", Message());
		// Alt+L removes both level states and sets Tutorial to 1.
		Press(alt, KeyCode.L);
		Assert.False(PlayerPrefs.HasKey("World1Level1") || PlayerPrefs.HasKey("World1Level2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
		// Alt+M unlocks every media item and saves that in prefs; Alt+K locks them again and
		// removes the key.
		Press(alt, KeyCode.M);
		Assert.True(media.mediaItems.All(m => !m.locked) && PlayerPrefs.GetInt("MediaItem1") == 1);
		Press(alt, KeyCode.K);
		Assert.True(media.mediaItems.All(m => m.locked) && !PlayerPrefs.HasKey("MediaItem1"));
		// Shift+Alt+F toggles the FPS canvas, which starts active, to off.
		Press(shift, alt, KeyCode.F);
		Assert.False(PanelManager.instance.fpsCanvas.gameObject.activeSelf);
		// The screenshots already present are listed first, so exactly one new file after
		// Shift+Alt+C can be found and removed.
		var shots = System.IO.Directory.GetFiles(Application.persistentDataPath, "RivetRampage_Screenshot_*.png");
		Press(shift, alt, KeyCode.C);
		var shot = System.IO.Directory.GetFiles(Application.persistentDataPath, "RivetRampage_Screenshot_*.png").Except(shots).Single();
		System.IO.File.Delete(shot);
		Press(shift, alt, KeyCode.N);
		Assert.False(PlayerPrefs.HasKey("Tutorial"));

		// Shift+Alt+S ends the level as a cheat: a message, locked controls, then the tally panel
		// within a second.
		Press(shift, alt, KeyCode.S);
		Assert.Equal("Using a cheat to complete level", Message());
		Assert.False(Controls);
		Host.Run(1);
		Assert.Equal(tally.GetComponent<Animator>(), PanelManager.instance.CurrentPanel);

		// With useCheats off, the cheat button under the active parent has hidden itself; the one
		// enabled after useCheats is turned on stays shown.
		Assert.False(buttons[0].activeSelf);
		gm.useCheats = true;
		buttons[1].transform.parent.gameObject.SetActive(true);
		Assert.True(buttons[1].activeSelf);
	}

	/// <summary>
	/// A touch graphic whose left and right pad images are filled in by field name.
	/// </summary>
	static TouchControlGraphic Pad(string name, Transform parent)
	{
		var g = Make(name, parent, typeof(Image), typeof(TouchControlGraphic)).GetComponent<TouchControlGraphic>();
		foreach (var f in new[] { "touchPadGraphicLeft", "touchPadGraphicRight" }) Host.Set(g, f, Make<Image>(f, g.transform).rectTransform);
		return g;
	}

	/// <summary>
	/// One finger with id 1, held in the given phase for the given simulated time.
	/// </summary>
	static void Touch(float x, float y, TouchPhase phase = TouchPhase.Moved, float seconds = 0.05f)
	{
		Host.Touches(new Touch { fingerId = 1, position = new Vector2(x, y), phase = phase });
		Host.Run(seconds);
	}

	static void Lift()
	{
		// No touches at all for 0.05 s, which reads as the finger lifted.
		Host.Touches();
		Host.Run(0.05f);
	}

	/// <summary>
	/// A vertical swipe: the touch begins at y0, then moves to y1.
	/// </summary>
	static void Swipe(float x, float y0, float y1)
	{
		Touch(x, y0, TouchPhase.Began);
		Touch(x, y1);
	}

	[Fact]
	public void TouchControls()
	{
		TouchscreenControls touch = null;
		Animator pausePanel = null;
		GameObject girder = null, mobileOnly = null;
		Play(0, new[] { 1 }, () =>
		{
			var ui = hud.transform.parent;
			Wire(Make<GameOptions>("Options")).languageNames = new[] { "English" };
			touch = Make<TouchscreenControls>("Touch", ui);
			mobileOnly = Make<EnableOnMobile>("Hint", ui).gameObject;
			Fill(touch, "touchPadGraphic", Pad("Pad", ui), "jumpCrouchGraphic", Pad("Swipe", ui), "buildRemoveGraphic", Make("Marker", Make("Build", ui, typeof(RectTransform), typeof(Animator)).transform, typeof(Image), typeof(BuildRemoveGraphic)).GetComponent<BuildRemoveGraphic>());
			var pause = Wire(Make<PauseGame>("PauseGame", ui));
			Host.Set(pause, "pausePanel", pausePanel = Panel("PausePanel", ui));
			Host.Set(pause, "pauseButton", hud.pauseButton);

			// Avatar on layer 8 and a ground mask of layer 0 only, so the ground collider, on the
			// default layer 0, counts as ground while the avatar's own collider does not.
			avatar.layer = 8;
			Host.Set(avatar.GetComponent<SpriteCharacter2D>(), "m_WhatIsGround", (LayerMask)1);
			Make<BoxCollider2D>("Ground").transform.position = new Vector3(0, -0.5f, 0);
			// Holding a build touch longer than 0.37 s removes a girder instead of building one.
			Host.Set(avatar.GetComponent<SpriteCharacter2DUserControl>(), "holdToRemoveThreshold", 0.37f);
			var point = Make("BuildPoint", avatar.transform, typeof(SpriteSnap), typeof(BuildPointPosition));
			Host.Set(point.GetComponent<BuildPointPosition>(), "spriteAnimator", avatar.GetComponent<Animator>());
			// The girder prefab is a one-way platform placed far from the avatar, at (50, 50).
			Host.Set(avatar.GetComponent<BuildPlatform>(), "girderPrefab", girder = Make("Girder", null, typeof(EdgeCollider2D), typeof(OneWayPlatform)));
			girder.transform.position = new Vector3(50, 50, 0);
		});
		Assert.True(mobileOnly.activeSelf);
		var body = avatar.GetComponent<Rigidbody2D>();
		var inventory = avatar.GetComponent<Inventory>();
		inventory.AddRivet(2);
		// Counts only platforms marked built; the count of 1 after one build shows that the prefab
		// itself is not counted.
		Func<int> built = () => UnityEngine.Object.FindObjectsOfType<OneWayPlatform>().Count(p => p.built);

		// Dragging from x 200 to 300 on the pad moves the avatar right at velocity 10; lifting
		// stops it.
		Touch(200, 300, TouchPhase.Began);
		Touch(300, 300);
		Assert.Equal(10, body.velocity.x);
		Assert.True(Host.Get<TouchControlGraphic>(touch, "touchPadGraphic").GetComponent<Image>().enabled);
		Lift();
		Assert.Equal(0, body.velocity.x);

		// A short tap at x 1000 builds a girder for one rivet (2 to 1); holding 1 s, past the
		// threshold, removes it and refunds the rivet.
		Touch(1000, 300, TouchPhase.Began);
		Lift();
		Assert.Equal(1, built());
		Assert.Equal(1, inventory.rivets);
		Touch(1000, 300, TouchPhase.Began, 1);
		Assert.Equal(0, built());
		Assert.Equal(2, inventory.rivets);
		Lift();

		// Swiping up jumps; swiping down crouches, halving the box collider height to 0.5 until
		// the finger lifts.
		Swipe(1000, 200, 400);
		Assert.True(body.velocity.y > 0);
		Lift();
		Swipe(1000, 400, 200);
		Assert.Equal(0.5f, avatar.GetComponent<BoxCollider2D>().size.y);
		Lift();
		Assert.Equal(1, avatar.GetComponent<BoxCollider2D>().size.y);

		// A tap at (100, 700) pauses: time scale 0 and the pause panel open.
		Touch(100, 700, TouchPhase.Began);
		Lift();
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(pausePanel, PanelManager.instance.CurrentPanel);
	}

	[Fact]
	public void AssetBundleLoading()
	{
		// Two level scenes record their loads; the Crane asset is registered for LoadGameObject
		// below.
		var loaded = new List<string>();
		foreach (var name in new[] { "World2Level0", "World2Level3" }) Host.Scene(name, () => loaded.Add(name));
		LevelLoader loader = null;
		Host.Asset("Crane", Make("Crane"));
		Host.Load(() =>
		{
			var go = Make("Loader", null, typeof(LevelLoader), typeof(DebugLoader));
			// With levelIndex 3 on DebugLoader, the loader loads World2Level0 and then
			// World2Level3, checked in that order.
			Host.Set(go.GetComponent<DebugLoader>(), "levelIndex", 3);
			loader = go.GetComponent<LevelLoader>();
		});
		Host.Run(0.2f);
		Assert.True(loader.initialized && loader.levelLoaded);
		Assert.Equal(new[] { "World2Level0", "World2Level3" }, loaded);
		// The loaded Crane is instantiated and found by Unity's "(Clone)" name suffix.
		loader.LoadGameObject("props", "Crane", true);
		Assert.NotNull(GameObject.Find("Crane(Clone)"));
	}

	/// <summary>
	/// Logs the pointer and submit events it receives, in order, for the VR cursor checks.
	/// </summary>
	public class Probe : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISubmitHandler
	{
		public string log = "";
		public void OnPointerEnter(PointerEventData e) { log += "enter "; }
		public void OnPointerExit(PointerEventData e) { log += "exit"; }
		public void OnSubmit(BaseEventData e) { log += "submit "; }
	}

	[Fact]
	public void SmallParts()
	{
		GameObject parent = null, demo = null;
		SpriteShake shake = null, off = null;
		Collider2D[] boxes = null;
		GUIManager gui = null;
		SpriteRenderer[] tints = null;
		UnityEngine.UI.Extensions.VRCursor cursor = null;
		Probe probe = null;
		Host.Load(() =>
		{
			parent = Make("Parent");
			Make<DestroyObject>("Debris", parent.transform);
			shake = Make<SpriteShake>("Shake", parent.transform);
			// Shake scale (1, 0) moves the shake only along x.
			Host.Set(shake, "scaleFactor", new Vector2(1, 0));
			off = Make<SpriteShake>("Off");
			off.enabled = false;
			// DisableScript flips the enabled state of each listed script: shake from on to off,
			// off from off to on.
			Host.Set(Make<DisableScript>("Toggle"), "scripts", new MonoBehaviour[] { shake, off });
			gui = Wire(Make<GUIManager>("GUI"));
			(demo = gui.demoPanel.gameObject).SetActive(false);
			// Two gizmo colliders; the second is 2 by 1 and set to draw as a circle.
			boxes = N(2, i => Make("Gizmo", null, typeof(BoxCollider2D), typeof(DrawGizmo)).GetComponent<Collider2D>());
			((BoxCollider2D)boxes[1]).size = new Vector2(2, 1);
			Host.Set(boxes[1].GetComponent<DrawGizmo>(), "colliderType", DrawGizmo.ColliderType.Circle);
			// In linear colour space the tint components clear their colour; once the WebGL
			// platform is set, an object enabled afterwards keeps the gamma red.
			QualitySettings.activeColorSpace = ColorSpace.Linear;
			tints = N(2, i => Make("Tint", null, typeof(SpriteRenderer), typeof(ColorspaceSwticher)).GetComponent<SpriteRenderer>());
			foreach (var t in tints) t.GetComponent<ColorspaceSwticher>().gammaSpaceColor = Color.red;
			tints[1].gameObject.SetActive(false);
			cursor = Make<UnityEngine.UI.Extensions.VRCursor>("Cursor");
			cursor.xSens = cursor.ySens = 0.01f;
			probe = Make("Probe", null, typeof(Collider), typeof(Probe)).GetComponent<Probe>();
			boxes[0].SendMessage("OnDrawGizmos"); // the editor draws before Awake
		});
		// Two function keys are held and the mouse placed before half a second runs.
		Host.Key(KeyCode.F3, true);
		Host.Key(KeyCode.F8, true);
		Host.Mouse(new Vector3(100, 300, 0));
		Host.Run(0.5f);
		Assert.NotEqual(0, shake.transform.localPosition.x);
		Assert.Equal(0, shake.transform.localPosition.y);
		Assert.False(shake.enabled);
		Assert.True(off.enabled);
		Assert.True(demo.activeSelf && gui.demoPanel.GetBool("Open"));
		// GUIManager keeps one instance; after the first is destroyed, the newly made one takes
		// over.
		Assert.Same(gui, GUIManager.instance);
		var next = Wire(Make<GUIManager>("GUI")); // the next scene's
		UnityEngine.Object.Destroy(gui.gameObject);
		Host.Frame();
		Assert.Same(next, GUIManager.instance);
		Assert.Equal(Color.clear, tints[0].color);
		Host.Platform(RuntimePlatform.WebGLPlayer);
		tints[1].gameObject.SetActive(true);
		Assert.Equal(Color.red, tints[1].color);

		foreach (var b in boxes) b.SendMessage("OnDrawGizmos");
		// Three draws are recorded: the call made before Awake, then one per box.
		Assert.Equal(new[] { "Cube (1.0, 1.0, 1.0)", "Cube (1.0, 1.0, 1.0)", "Sphere (1.0, 0.0, 0.0)" }, Gizmos.drawn.Select(d => d.kind + " " + d.size));

		Assert.Equal(new Vector3(1, 2, 0), cursor.transform.position);
		Assert.Equal(new Vector3(1, 2, 0), UnityEngine.UI.Extensions.VRInputModule.cursorPosition);
		// Trigger enter sends pointer enter, a mouse press while inside submits, and trigger exit
		// sends pointer exit.
		cursor.SendMessage("OnTriggerEnter", probe.GetComponent<Collider>());
		Host.MouseButton(0, true);
		Host.Frame();
		cursor.SendMessage("OnTriggerExit", probe.GetComponent<Collider>());
		Assert.Equal("enter submit exit", probe.log);

		// Vector4Surrogate round trip: the value written into SerializationInfo is read back
		// unchanged.
		var v = new Vector4(1, 2, 3, 4);
		var info = new System.Runtime.Serialization.SerializationInfo(typeof(Vector4), new System.Runtime.Serialization.FormatterConverter());
		var surrogate = new UnityEngine.UI.Extensions.Vector4Surrogate();
		surrogate.GetObjectData(v, info, default);
		Assert.Equal(v, surrogate.SetObjectData(Vector4.zero, info, default, null));
		// A private static method found by reflection: List<int> gives int, float[] gives float,
		// and string gives string itself.
		var element = typeof(DrawGizmo).Assembly.GetType("UnityEngine.UI.Extensions.TypeSystem").GetMethod("GetElementType", BindingFlags.Static | BindingFlags.NonPublic);
		Assert.Equal(new[] { typeof(int), typeof(float), typeof(string) }, new[] { typeof(List<int>), typeof(float[]), typeof(string) }.Select(t => element.Invoke(null, new object[] { t })));
		var accordion = Make<UnityEngine.UI.Extensions.Accordion>("Accordion");
		// Adding an Accordion brings a ToggleGroup along.
		Assert.NotNull(accordion.GetComponent<ToggleGroup>());

		// DestroyParent removes the parent object, which is gone after one frame.
		parent.GetComponentInChildren<DestroyObject>().DestroyParent();
		Host.Frame();
		Assert.True(parent == null);
	}

	[Fact]
	public void TimerRounding()
	{
		// Booted without a level, so the timer is driven only through the HUD.
		Play(0, new[] { 1 }, null, false);
		var text = timer.GetComponent<Text>();
		// Whole seconds with fractions dropped: 125.7 s is 2:05 and 59.99 s is 0:59; minutes are
		// not capped, so 600 s is 10:00.
		foreach (var (seconds, shown) in new[] { (125.7f, "2:05"), (59.99f, "0:59"), (600f, "10:00") })
		{
			hud.StartTimer(seconds);
			Assert.Equal(shown, text.text);
		}
		// Counting down 1.5 s from 600 gives 598.5 s, shown as 9:58.
		Host.Run(1.5f);
		Assert.Equal("9:58", text.text);
		// StopTimer(false) records the final time and leaves the display; the default call resets
		// the display to 0:00.
		hud.StopTimer(false);
		Assert.Equal(598.5f, timer.finalTime, 1);
		Assert.Equal("9:58", text.text);
		hud.StopTimer();
		Assert.Equal("0:00", text.text);
	}

	[Fact]
	public void TallyBonusesStarsBestTimeAndHighScore()
	{
		Play(60, new[] { 1 }, null, false);
		level.twoStarScore = 500;
		level.threeStarScore = 1000;
		string Key(string k) => "world1level1" + k;
		var label = Host.Get<Text>(tally, "totalLabel");

		// 42.99 s left gives 42 * 10 = 420 time points; the first result is a new high score with
		// best time 60 - 42.99 = 17.01, and under 500 it earns one star.
		Tally(0, 42.99f);
		Assert.Equal("420", Host.Get<Text>(tally, "timeLeftScore").text);
		Assert.Equal("New High Score", label.text);
		Assert.Equal(60 - 42.99f, PlayerPrefs.GetFloat(Key("besttime")), 3);
		Assert.Equal(1, PlayerPrefs.GetInt(Key("stars")));

		// 4 rivets give 20 points; 480 + 20 = 500 meets the two-star score and becomes the saved
		// high score.
		avatar.GetComponent<Inventory>().AddRivet(4);
		Tally(480, 0);
		Assert.Equal("20", Host.Get<Text>(tally, "rivetsScore").text);
		Assert.Equal(500, PlayerPrefs.GetInt(Key("score")));
		Assert.Equal(2, PlayerPrefs.GetInt(Key("stars")));
		// A lower total of 10 is labelled Total and keeps the saved score, the stars and the best
		// time, since 59 s used is slower than 17.01.
		Tally(0, 1);
		Assert.Equal("Total", label.text);
		Assert.Equal(500, PlayerPrefs.GetInt(Key("score")));
		Assert.Equal(2, PlayerPrefs.GetInt(Key("stars")));
		Assert.Equal(17.01f, PlayerPrefs.GetFloat(Key("besttime")), 3);
		// The rivets are still held, so 480 + 500 + 20 = 1000 reaches three stars, and 10 s used
		// is the new best time.
		Tally(480, 50);
		Assert.Equal(10, PlayerPrefs.GetFloat(Key("besttime")), 3);
		Assert.Equal(3, PlayerPrefs.GetInt(Key("stars")));

		PlayerPrefs.DeleteKey(Key("besttime"));
		level.maxTime = 700;
		Tally(0, 50);
		// With maxTime 0 the time-left group is hidden and no best-time key remains.
		level.maxTime = 0;
		Tally(0, 50);
		Assert.False(Host.Get<HorizontalLayoutGroup>(tally, "timeLeftGroup").gameObject.activeSelf);
		Assert.False(PlayerPrefs.HasKey(Key("besttime")));
	}

	[Fact]
	public void CompletingUnlocksTheNextLevelOnce()
	{
		// Two worlds, of two and one levels, booted without play.
		Play(0, new[] { 2, 1 }, null, false);
		int State(int w, int l) => PlayerPrefs.GetInt("World" + w + "Level" + l);
		// Level index 0 is the tutorial: completing it sets Tutorial to 2 and leaves the level
		// states as they were.
		gm.levelIndex = 0;
		gm.CompletedLevel();
		Assert.Equal(2, PlayerPrefs.GetInt("Tutorial"));
		Assert.Equal(new[] { 1, 0 }, new[] { State(1, 1), State(1, 2) });
		// Completing each level in turn marks it 2 and moves the current unlocked level along;
		// after the last, world 2 level 1, it rests at (2, 1).
		foreach (var (w, l) in new[] { (1, 1), (1, 2), (2, 1) })
		{
			gm.worldIndex = w;
			gm.levelIndex = l;
			gm.CompletedLevel();
		}
		Assert.Equal(new[] { 2, 2, 2 }, new[] { State(1, 1), State(1, 2), State(2, 1) });
		Assert.Equal((2, 1), (gm.currentUnlockedWorld, gm.currentUnlockedlevel));
		// World 1 level 2's state in memory is cleared; completing that level again, already 2 in
		// prefs, does not write to it.
		gm.worlds[0].levels[1] = 0;
		gm.worldIndex = 1;
		gm.levelIndex = 2;
		gm.CompletedLevel();
		Assert.Equal(0, gm.worlds[0].levels[1]);
	}

	[Fact]
	public void OneShotExitStaysArmedWithoutThePineBranch()
	{
		SpriteRenderer branch = null;
		Play(0, new[] { 1 }, () =>
		{
			exit.oneShot = true;
			Host.Set(exit, "requirePineBranch", true);
			Host.Set(exit, "pineBranchSprite", branch = Make<SpriteRenderer>("Branch"));
		}, false);
		var gate = exit.GetComponent<Collider2D>();
		var box = Host.Get<Text>(hud, "messageBox");
		// A collider that is not the player leaves the message box off.
		exit.SendMessage("OnTriggerEnter2D", Make<BoxCollider2D>("Bird"));
		Assert.False(box.enabled);
		// The player without a branch gets the message, and the one-shot gate stays an enabled
		// trigger.
		exit.SendMessage("OnTriggerEnter2D", Player);
		Assert.True(box.enabled && gate.enabled && gate.isTrigger);
		avatar.GetComponent<Inventory>().AddPineBranch();
		// With the branch the one-shot gate turns its collider off; LevelReset turns it back on
		// and hides the branch sprite.
		exit.SendMessage("OnTriggerEnter2D", Player);
		Assert.False(gate.enabled);
		exit.SendMessage("LevelReset");
		Assert.True(gate.enabled);
		Assert.False(branch.enabled);
	}
}
