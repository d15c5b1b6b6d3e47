/*
 * Tests the game's screens (options, language, credits, media gallery, pause, level start and
 * level intros) by building scene objects in code through the GameTest host, then driving them
 * with taps, stick axes, frames and simulated seconds. Asserts land on UI text, canvas alpha, the
 * current panel, PlayerPrefs and Time.timeScale. Most tests build their objects inside a Host.Load
 * callback, step at least one frame, and only then interact. The boot tests instead register level
 * scenes with Level and start from the main menu through Boot.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
	// Wires what a scene would; texts and images each in a holder of its own.
	static T Wire<T>(T c) where T : Component { return Wire(c, Part); }

	/// <summary>
	/// Callback passed to Wire. For a Text or Image it makes a holder named after the field under
	/// parent, puts a same-named child carrying the component inside it, and returns that
	/// component. For a Text[] it returns a one-element array holding a Text made the same way. Any
	/// other type gets null.
	/// </summary>
	static object Part(System.Type type, string name, Transform parent)
	{
		if (type == typeof(Text) || type == typeof(Image)) return Make(name, Make(name, parent).transform, type).GetComponent(type);
		if (type == typeof(Text[])) return new[] { Make<Text>(name, Make(name, parent).transform) };
		return null;
	}

	static GameOptions Options()
	{
		// The two language names line up with the Language test's cycle: index 0 is English and
		// index 1 is Spanish.
		var o = Wire(Make<GameOptions>("GameOptions"));
		o.languageNames = new[] { "English", "Spanish" };
		return o;
	}

	static T Option<T>(string field, Transform parent = null, params string[] texts) where T : Component
	{
		// The option sits on an object that also has a Button. Both optionVariableName and
		// getValueFromOptions are set to the field name, so the PlayerPrefs keys asserted later
		// match it, as with "musicVolume" and "portraitMode".
		var c = Wire(Make(field, parent, typeof(Button), typeof(T)).GetComponent<T>());
		Fill(c, "optionVariableName", field, "getValueFromOptions", field);
		// Slider options get their Slider on the same object. Cycle options get the texts they
		// cycle through.
		if (c is SliderOption) Host.Set(c, "slider", c.gameObject.AddComponent<Slider>());
		if (c is CycleOption) Host.Set(c, "optionText", texts);
		return c;
	}

	// Selects an option as the pad's navigation would and holds the stick.
	static void Hold(Component option, float axis, float seconds)
	{
		EventSystem.current.SetSelectedGameObject(option.gameObject);
		Host.Axis("Horizontal", axis);
		Host.Run(seconds);
		// Releasing the axis here means the next helper call starts from a centred stick.
		Host.Axis("Horizontal", 0);
	}

	// The UI scene's part these screens use: the event system, the HUD and the panel manager.
	static PanelManager Panels()
	{
		Make<EventSystem>("EventSystem");
		var hud = Wire(Make<HUDManager>("HUD"));
		// The countdown timer is built under the HUD; LevelStart checks its alpha once play
		// begins.
		hud.countdownTimer = Timer(hud.transform);
		hud.pauseButton = Make("Pause", hud.transform, typeof(CanvasGroup), typeof(Button), typeof(PauseButton)).GetComponent<PauseButton>();
		var panels = Make<PanelManager>("Panels");
		// The inventory box is parented to the HUD but assigned to the panel manager.
		panels.inventoryBox = Wire(Make("Inventory", hud.transform, typeof(Image), typeof(InventoryBox)).GetComponent<InventoryBox>());
		return panels;
	}

	// Panels and a game in play whose manager does not boot (booting is tested with the menus), on a level.
	static PanelManager Play(string objective = "")
	{
		// The objective is stored on the running level. The Language test passes the term
		// "W1L1_Objective" and expects it shown localized on the pause screen.
		InPlay(out _).level.levelObjective = objective;
		return Panels();
	}

	static float Alpha(Component c) { return c.GetComponent<CanvasGroup>().alpha; }

	static void Stick(string axis, float value)
	{
		Host.Axis(axis, value);
		// The axis is held for a single frame and then released. The 0.2 s afterwards lets the
		// move finish, so each call makes one browsing move.
		Host.Frame();
		Host.Axis(axis, 0);
		Host.Run(0.2f);
	}

	/// <summary>
	/// Submits the named child button directly instead of navigating to it first.
	/// </summary>
	static void Click(Animator panel, string button) { panel.transform.Find(button).GetComponent<Button>().OnSubmit(null); }

	// A gallery of the given items (type, term ID); the first numberOfFree are free.
	static MediaManager Gallery(PanelManager panels, int numberOfFree, params (MediaManager.MediaType type, int id)[] items)
	{
		var media = Make<MediaManager>("Media");
		media.numberOfFreeMedia = numberOfFree;
		media.mediaItems = new System.Collections.Generic.List<MediaListItem>();
		// The list panel parents every item, so a test can reach its Animator through any item's
		// parent.
		var list = Panel("List", panels.transform);
		media.imagePanel = Wire(Panel("Image", panels.transform, typeof(BackButton), typeof(ImagePanel)).GetComponent<ImagePanel>()).GetComponent<Animator>();
		media.bioPanel = Wire(Panel("Bio", panels.transform, typeof(BackButton), typeof(BioPanel)).GetComponent<BioPanel>()).GetComponent<Animator>();
		foreach (var (type, id) in items)
		{
			var item = Wire(Make<MediaListItem>("Item" + id, list.transform));
			item.mediaType = type;
			item.ID = id;
			item.mediaFileName = "file" + id;
			item.thumbnailSource = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
			// The full image is 8×8 while the thumbnail is 4×4. That is how MediaGallery tells the
			// displayed image apart from the thumbnail.
			Host.Asset("Media/file" + id, new Texture2D(8, 8));
			media.mediaItems.Add(item);
		}
		return media;
	}

	// Boots to the main menu, then plays a level as a level button does.
	static GameManager Boot(int world, int level)
	{
		BootToMenu();
		GameManager.instance.PlayLevel(world, level);
		// Closes the panel left open after PlayLevel, so the tests start from the level's own
		// screens.
		PanelManager.instance.CloseCurrent();
		return GameManager.instance;
	}

	/// <summary>
	/// Tests treat an enabled user-control component on the avatar as "the player has control".
	/// </summary>
	static bool Controls(GameManager game) { return game.avatar.GetComponent<SpriteCharacter2DUserControl>().enabled; }

	// A level scene of the given intro class: a spawn point, and a sight 6 units right for its tour.
	static void Level<T>(string name, System.Action<T, Transform> fill) where T : GameLevel
	{
		Host.Scene(name, () =>
		{
			var level = Make<T>(name);
			var root = Make("Level Root", level.transform).transform;
			level.spawnPoint = Make("Spawn", root).transform;
			// Camera bounds of 20 by 5 leave room for the intros to pan to the sight at x = 6.
			level.initialCameraMaxXandY = new Vector2(20, 5);
			var sight = Make("Sight", root).transform;
			sight.position = new Vector3(6, 0, 0);
			fill(level, sight);
		});
	}

	[Fact]
	public void OptionsAndSoundLevels()
	{
		var mixer = new AudioMixer();
		// Maps a slider value of 0 to -80 and 1 to 0. The mixer is expected to hold curve(value)
		// for the SFX level.
		var curve = new AnimationCurve(new Keyframe(0, -80), new Keyframe(1, 0));
		Animator panel = null;
		SliderOption sfx = null;
		AudioSource beep = null;
		Host.Load(() =>
		{
			Make<EventSystem>("EventSystem");
			Make<Camera>("Camera").tag = "MainCamera";
			var options = Options();
			var mix = Make<MixLevels>("Mix");
			beep = Make<AudioSource>("Beep");
			beep.clip = AudioClip.Create("beep", 4410, 1, 44100, false);
			Fill(mix, "masterMixer", mixer, "testSFX", beep, "volumeCurve", curve);
			// The options panel starts inactive and is switched on only after the first frame.
			panel = Panel("Options", null, typeof(DisableTestSound));
			sfx = Option<SliderOption>("sfxVolume", panel.transform);
			sfx.GetComponent<Slider>().onValueChanged.AddListener(options.SetSFXVolume);
		});
		Host.Frame();
		panel.gameObject.SetActive(true);
		Host.Frame();
		float level;
		// Opening the panel applies the stored SFX volume, 0.7, as curve(0.7). Opening alone must
		// not play the test beep.
		Assert.True(mixer.GetFloat("sfxVolume", out level) && level == curve.Evaluate(0.7f));
		Assert.False(beep.isPlaying);

		// A 0.1 s hold to the right moves the slider one step, 0.7 to 0.8. The value reaches
		// GameOptions, PlayerPrefs and the mixer, and the beep plays.
		Hold(sfx, 1, 0.1f);
		Assert.Equal(0.8f, GameOptions.instance.sfxVolume, 4);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("sfxVolume"), 4);
		mixer.GetFloat("sfxVolume", out level);
		Assert.Equal(curve.Evaluate(0.8f), level, 4);
		Assert.True(beep.isPlaying);
	}

	[Fact]
	public void Language()
	{
		CycleOption language = null, localized = null;
		Text objective = null;
		Host.Load(() =>
		{
			var panels = Play("W1L1_Objective");
			Options();
			var pause = Wire(Make<PauseGame>("PauseGame"));
			var pausePanel = Panel("Pause", panels.transform);
			Host.Set(pause, "pausePanel", pausePanel);
			objective = Host.Get<Text>(pause, "objective");
			language = Option<CycleOption>("languageIndex", pausePanel.transform, "English", "Spanish");
			localized = Option<CycleOption>("portraitMode", pausePanel.transform, "Locked", "Tutorial");
			// With localization strings on, this option's "Locked" label is translated when the
			// language changes.
			Host.Set(localized, "useLocalizationStrings", true);
		});
		Host.Frame();
		Tap("Pause");
		// The pause screen prefixes the localized objective with "Objective: ".
		Assert.Equal("Objective: Collect the rivets and reach the exit.", objective.text);
		Assert.Equal("Locked", Host.Get<Text>(localized, "optionLabel").text);

		// One step right moves the language index from 0 to 1. The open pause screen's option
		// label and objective both switch to Spanish without being reopened.
		Hold(language, 1, 0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("languageIndex"));
		Assert.Equal("Spanish", I2.Loc.LocalizationManager.CurrentLanguage);
		Assert.Equal("Bloqueado", Host.Get<Text>(localized, "optionLabel").text);
		Assert.Equal("Objetivo: Recoge los remaches y llega a la salida.", objective.text);
	}

	[Fact]
	public void Credits()
	{
		Animator menu = null, credits = null;
		CreditTitleCard title = null;
		CreditTitleCard[] cards = null;
		Text above = null, inside = null;
		Host.Load(() =>
		{
			var panels = Panels();
			menu = Panel("Menu", panels.transform);
			panels.initiallyOpen = panels.mainMenu = menu;
			credits = Panel("Credits", panels.transform, typeof(BackButton), typeof(CreditsScreen));
			Host.Set(credits.GetComponent<BackButton>(), "panelToBackTo", menu);
			title = Make<CreditTitleCard>("Title", credits.transform);
			cards = new[] { Make<CreditTitleCard>("Card1", credits.transform), Make<CreditTitleCard>("Card2", credits.transform) };
			// Card timing here is 0.5 s before the first card, 1 s per card, 0.5 s between cards
			// and 0.5 s after the last.
			foreach (var card in cards) card.duration = 1;
			Fill(credits.GetComponent<CreditsScreen>(), "gameTitleGraphic", title, "titleCards", cards,
				"delayBeforeFirstCard", 0.5f, "delayAfterLastCard", 0.5f, "timeBetweenCards", 0.5f);
			above = Make("Above", credits.transform, typeof(Text), typeof(CreditEntry)).GetComponent<Text>();
			// Of the two entries, the one at y = 5 is expected disabled and the one at y = -5
			// enabled.
			above.transform.position = new Vector3(0, 5, 0);
			inside = Make("Inside", credits.transform, typeof(Text), typeof(CreditEntry)).GetComponent<Text>();
			inside.transform.position = new Vector3(0, -5, 0);
		});
		Host.Frame();
		PanelManager.instance.OpenPanel(credits);
		Host.Run(1.2f);
		// At 1.2 s the title and the first card are fully shown and the second card is still
		// hidden.
		Assert.Equal(new[] { 1f, 1f, 0f }, new[] { Alpha(title), Alpha(cards[0]), Alpha(cards[1]) });
		Assert.False(above.enabled);
		Assert.True(inside.enabled);
		Host.Run(1.5f);
		// By 2.7 s everything is hidden again.
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { Alpha(title), Alpha(cards[0]), Alpha(cards[1]) });
		Host.Run(1.3f);
		// At 4.0 s the second card is shown and the credits panel is still current.
		Assert.Equal(1f, Alpha(cards[1]));
		Assert.Same(credits, PanelManager.instance.CurrentPanel);
		Host.Run(2f);
		Assert.Equal(0f, Alpha(cards[1]));
		// By 6.0 s the last card has faded and the screen has returned to the back button's panel,
		// the menu, with the credits object inactive.
		Assert.Same(menu, PanelManager.instance.CurrentPanel);
		Assert.False(credits.gameObject.activeSelf);
	}

	[Fact]
	public void MediaGallery()
	{
		// Item 2 counts as unlocked through PlayerPrefs, item 0 is free (numberOfFree 1), and item
		// 1 stays locked.
		PlayerPrefs.SetInt("MediaItem2", 1);
		MediaManager media = null;
		Animator list = null;
		Host.Load(() =>
		{
			media = Gallery(Panels(), 1, (MediaManager.MediaType.Image, 0), (MediaManager.MediaType.Image, 1), (MediaManager.MediaType.Bio, 2));
			var foreman = media.mediaItems[2];
			Fill(foreman, "community", "Riverside", "trade", "Ironworker", "sites", new[] { "Tower" });
			list = foreman.transform.parent.GetComponent<Animator>();
		});
		Host.Frame();
		PanelManager.instance.OpenPanel(list);
		var items = media.mediaItems;
		// The locked item shows "??????" and no new star.
		Assert.Equal(new[] { "Hardhat", "??????", "Foreman" }, items.ConvertAll(i => Host.Get<Text>(i, "label").text));
		Assert.Equal(new[] { true, false, true }, items.ConvertAll(i => Host.Get<Image>(i, "newStar").enabled));
		// Opening the list records the free item as unlocked.
		Assert.Equal(1, PlayerPrefs.GetInt("MediaItem0"));

		items[0].ViewMedia();
		var image = media.imagePanel.GetComponent<ImagePanel>();
		Assert.Same(media.imagePanel, PanelManager.instance.CurrentPanel);
		// The title numbers items from 1 out of the list count, so item 0 reads 1/3.
		Assert.Equal("<size=40>Media 1/3</size>", Host.Get<Text>(image, "screenTitle").text);
		Assert.Equal("Hardhat", Host.Get<Text[]>(image, "infoboxName")[0].text);
		Assert.Equal(8, Host.Get<Image>(image, "displayedImage").sprite.texture.width);
		Assert.False(Host.Get<Image>(items[0], "newStar").enabled);
		// Viewing an item clears its new star and stores MediaItemNew0 as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("MediaItemNew0"));

		Host.Run(1f);
		// Moving right from item 0 skips locked item 1. It lands on bio item 2, so the bio panel
		// replaces the image panel and reads 3/3.
		Stick("Horizontal", 1);
		var bio = media.bioPanel.GetComponent<BioPanel>();
		Assert.Same(media.bioPanel, PanelManager.instance.CurrentPanel);
		Assert.Equal("<size=40>Media 3/3</size>", Host.Get<Text>(bio, "screenTitle").text);
		Assert.Equal("Riverside", Host.Get<Text[]>(bio, "infoboxDate")[0].text);
		Assert.Equal("Ironworker", Host.Get<Text[]>(bio, "infoboxTrade")[0].text);
		// Each site is written as a bullet line ending in " site".
		Assert.Equal(" • Tower site", Host.Get<Text>(bio, "infoboxSites").text);
		Assert.Equal("\"Measure twice, lift once.\"\n-- Foreman", Host.Get<Text>(bio, "infoboxQuote").text);

		Host.Run(1f);
		// Moving left skips the locked item again and goes back to item 0 on the image panel.
		Stick("Horizontal", -1);
		Assert.Same(media.imagePanel, PanelManager.instance.CurrentPanel);
		Assert.Equal(0, media.currentItemID);
	}

	[Fact]
	public void MediaUnlockedInPlay()
	{
		MediaManager media = null;
		Animator note = null;
		Collider2D player = null;
		GameObject camera = null, binoculars = null;
		Host.Load(() =>
		{
			var panels = Play();
			media = Gallery(panels, 1, (MediaManager.MediaType.Image, 0), (MediaManager.MediaType.Image, 1), (MediaManager.MediaType.Bio, 2));
			note = media.notificationPanel = Panel("Note", panels.transform);
			Host.Set(Wire(note.gameObject.AddComponent<MediaNotification>()), "mobileButton", Make<Button>("Mobile", note.transform));
			camera = Make("Camera", null, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(CameraCollectible));
			binoculars = Make("Binoculars", null, typeof(BoxCollider2D), typeof(AudioSource), typeof(CoinupBinoculars));
			Host.Set(binoculars.GetComponent<CoinupBinoculars>(), "mediaID", 2);
			player = Make<BoxCollider2D>("Avatar");
			player.tag = "Player";
		});
		Host.Frame();
		// A Player-tagged collider touching the camera collectible unlocks item 1, the first
		// locked item. It also opens the notification panel with that item's name.
		camera.SendMessage("OnTriggerEnter2D", player);
		Assert.False(media.mediaItems[1].locked);
		Assert.Equal(1, PlayerPrefs.GetInt("MediaItem1"));
		Assert.Same(note, PanelManager.instance.CurrentPanel);
		Assert.Equal("Crane", Host.Get<Text>(note.GetComponent<MediaNotification>(), "mediaName").text);
		// The notification stays up through 3.9 s and is gone by 4.1 s.
		Host.Run(3.9f);
		Assert.Same(note, PanelManager.instance.CurrentPanel);
		Host.Run(0.2f);
		Assert.Null(PanelManager.instance.CurrentPanel);

		// These binoculars are set to media 2. After touching them and tapping Back, the bio panel
		// is open on that item and the game is paused.
		binoculars.SendMessage("OnTriggerEnter2D", player);
		Tap("Back");
		Assert.Same(media.bioPanel, PanelManager.instance.CurrentPanel);
		Assert.Equal("Foreman", Host.Get<Text[]>(media.bioPanel.GetComponent<BioPanel>(), "infoboxName")[0].text);
		Assert.Equal(0f, Time.timeScale);
		// The bio panel's back button is flagged for direct access because it was opened from play
		// rather than from the list.
		Assert.True(media.bioPanel.GetComponent<BackButton>().directAccess);
	}

	[Fact]
	public void Pause()
	{
		// Registers a World1Level0 scene with no intro behaviour.
		Level<GameLevel>("World1Level0", (l, sight) => { });
		var game = Boot(1, 1);
		// Jump dismisses the level-start message; control must come back within 5 s.
		Tap("Jump");
		Assert.True(Host.Until(() => Controls(game), 5));
		var menus = PanelManager.instance;
		var pause = Host.Get<Animator>(HUDManager.instance.GetComponent<PauseGame>(), "pausePanel");
		Tap("Pause");
		Assert.Same(pause, menus.CurrentPanel);
		// Pausing stops time and removes control, and Back restores both.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Objective: Collect the rivets and reach the exit.", pause.transform.Find("Objective").GetComponent<Text>().text);
		Assert.False(Controls(game));
		Tap("Back");
		Assert.True(menus.CurrentPanel == null && Time.timeScale == 1 && Controls(game));

		game.AddScore(100);
		game.avatar.transform.position = new Vector3(5, 0, 0);
		Tap("Pause");
		Click(pause, "Restart");
		// Restart closes the pause screen, resumes time, zeroes the score and returns the avatar
		// from x = 5 to the spawn point. Control stays off until Jump is pressed again.
		Assert.True(menus.CurrentPanel == null && Time.timeScale == 1 && game.score == 0);
		Assert.Equal(game.level.spawnPoint.position.x, game.avatar.transform.position.x);
		Assert.False(Controls(game));

		Tap("Jump");
		Assert.True(Host.Until(() => Controls(game), 5));
		Tap("Pause");
		Click(pause, "Quit");
		Assert.Same(menus.mainMenu, menus.CurrentPanel);
		Host.Frame();
		// Quit shows the main menu at once, but the avatar is gone only after the next frame.
		Assert.True(game.avatar == null && Time.timeScale == 1);

		menus.CloseCurrent();
		game.PlayTutorial();
		game.QuitToMainMenu(); // while its scene still loads
		Assert.Same(menus.mainMenu, menus.CurrentPanel);
	}

	[Fact]
	public void LevelStart()
	{
		var game = Boot(1, 1);
		var hud = HUDManager.instance;
		Assert.True(Host.Until(() => Host.Get<Text>(hud, "messageBox").enabled, 5));
		var level = game.level;
		Assert.Equal("World1Level1", level.name);
		Assert.Equal(level.spawnPoint.position.x, game.avatar.transform.position.x);
		Assert.Equal(level.initialCameraMaxXandY, game.cameraFollow.maxXAndY);
		Assert.Equal(level.initialCameraPos, (Vector2)Camera.main.transform.position);
		Assert.Equal("Level 1-1", Host.Get<Text>(hud, "bigMessageBox").text);
		Assert.Equal("Collect the rivets and reach the exit.", Host.Get<Text>(hud, "messageBox").text);
		// Before the player starts, the score box stays hidden alongside the lack of control.
		Assert.False(Controls(game) || hud.scoreBox.enabled);

		Tap("Jump");
		Assert.True(Host.Until(() => Controls(game), 5));
		Assert.True(hud.scoreBox.enabled && hud.countdownTimer.enabled);
		// After Jump, the score box and countdown timer are enabled and the timer is visible.
		Assert.True(Alpha(hud.countdownTimer) > 0);
	}

	[Fact]
	public void LevelIntros()
	{
		// World1Level0 looks at the sight for 1 s after 0.5 s. World1Level2 gives its one object 5
		// s. World2Level1 shows its message for 1 s and has a camera mover and an edge wall under
		// the sight.
		Level<World1Level0>("World1Level0", (l, sight) => Fill(l, "sandwich", sight, "timeBeforeLookingAtSandwich", 0.5f, "timeToLookAtSandwich", 1f));
		Level<World1Level2>("World1Level2", (l, sight) => Fill(l, "objectsToLookAt", new[] { sight }, "timeBeforeLookingAtFirstObject", 0.5f, "timeToLookAtEachObject", 5f));
		Level<World2Level1>("World2Level1", (l, sight) => Fill(l, "timeToDisplayMessage", 1f, "cameraMover", l.gameObject.AddComponent<CameraMover>(),
			"cameraEdgeWall", Make("Wall", sight, typeof(BoxCollider2D), typeof(CameraEdgeWall)).GetComponent<CameraEdgeWall>()));
		Host.Scene("World2Background", () => Make<GameBackground>("World2Background"));
		var game = Boot(1, 0);
		var camera = Camera.main.transform;
		// The level-0 intro must pan the camera past x = 5, toward the sight at 6, within 4 s,
		// without giving control.
		Assert.True(Host.Until(() => camera.position.x > 5, 4));
		Assert.False(Controls(game));
		Tap("Jump"); // away from the start, the follow camera has to bring it back
		Assert.True(Host.Until(() => Controls(game), 6));
		Assert.True(camera.position.x < 0.1f);

		game.PlayLevel(1, 2);
		// Tapping Jump during World1Level2's 5 s look gives control within 2 s, so the tour can be
		// cut short.
		Assert.True(Host.Until(() => camera.position.x > 1, 4));
		Tap("Jump");
		Assert.True(Host.Until(() => Controls(game), 2));

		game.PlayLevel(2, 1);
		Assert.True(Host.Until(() => game.level is World2Level1 && Controls(game), 4));
		float x = camera.position.x;
		Host.Run(1);
		// On World2Level1 the camera moves 0.5 units over one second of play.
		Assert.Equal(x + 0.5f, camera.position.x, 2);
		game.RespawnAvatar();
		// Respawning snaps the camera to the last checkpoint's x.
		Assert.Equal(game.lastCheckpoint.position.x, camera.position.x);
	}

	[Fact]
	public void Options_StepClampWrapAndFlip()
	{
		SliderOption music = null;
		CycleOption mode = null;
		ToggleOption female = null;
		Host.Load(() =>
		{
			Make<EventSystem>("EventSystem");
			Options();
			music = Option<SliderOption>("musicVolume");
			mode = Option<CycleOption>("portraitMode", null, "a", "b", "c");
			female = Option<ToggleOption>("femaleAvatar");
		});
		Host.Frame();
		Hold(music, 1, 0.5f);
		// Starting from the default 0.7, half a second held right reaches 0.9.
		Assert.Equal(0.9f, GameOptions.instance.musicVolume, 4);
		Hold(music, 1, 1f);
		// A further second right stops at 1 rather than going past it.
		Assert.Equal(1f, GameOptions.instance.musicVolume);
		Hold(music, -1, 5f);
		// Holding left for 5 s stops at 0, and that value is saved.
		Assert.Equal(0f, PlayerPrefs.GetFloat("musicVolume"));

		Hold(mode, -1, 0.1f);
		// Left from the first entry wraps to the last, "c", index 2.
		Assert.Equal("c", Host.Get<Text>(mode, "optionLabel").text);
		Assert.Equal(2, PlayerPrefs.GetInt("portraitMode"));
		Hold(mode, 1, 0.5f);
		// Right from the last entry wraps back to 0.
		Assert.Equal(0, GameOptions.instance.portraitMode);

		// Right turns the toggle on and left turns it off, each saved as 1 or 0.
		Hold(female, 1, 0.1f);
		Assert.True(GameOptions.instance.femaleAvatar);
		Assert.Equal(1, PlayerPrefs.GetInt("femaleAvatar"));
		Hold(female, -1, 0.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("femaleAvatar"));
	}

	[Fact]
	public void Options_PrefsClearedOnVersionChange()
	{
		// Covers a matching saved version, a different one and none at all; Host.Reset makes each
		// case start fresh.
		foreach (var saved in new[] { "1.0", "0.9", null })
		{
			Host.Reset();
			if (saved != null) PlayerPrefs.SetString("VersionName", saved);
			PlayerPrefs.SetFloat("musicVolume", 0.2f);
			GameOptions options = null;
			Host.Load(() =>
			{
				options = Options();
				Fill(options, "versionName", "1.0", "clearPrefsOnVersionMismatch", true);
			});
			// Only a matching version keeps the saved 0.2. Otherwise prefs are cleared and music
			// returns to the default 0.7.
			Assert.Equal(saved == "1.0" ? 0.2f : 0.7f, options.musicVolume);
			// The current version is stored in every case.
			Assert.Equal("1.0", PlayerPrefs.GetString("VersionName"));
		}
	}

	[Fact]
	public void Media_ShuffleKeepsFreeItemsAndBrowsingWraps()
	{
		PlayerPrefs.SetInt("MediaItem2", 1);
		MediaManager media = null;
		Host.Load(() =>
		{
			media = Gallery(Panels(), 1, (MediaManager.MediaType.Image, 0), (MediaManager.MediaType.Image, 1), (MediaManager.MediaType.Bio, 2));
			Host.Set(media, "shuffleMediaList", true);
		});
		Host.Frame();
		var items = media.mediaItems;
		// With one free item out of three, the shuffle can only swap the last two.
		Assert.Equal(new[] { 0, 2, 1 }, items.ConvertAll(i => i.ID));
		// The hierarchy order follows the shuffled list, so the item with ID 2 is now sibling 1.
		Assert.Equal(new[] { 0, 1, 2 }, items.ConvertAll(i => i.transform.GetSiblingIndex()));
		// The shuffle is saved to prefs and marked with MediaListShuffled.
		Assert.Equal(2, PlayerPrefs.GetInt("MediaItemIndex1"));
		Assert.True(PlayerPrefs.HasKey("MediaListShuffled"));
		// Locking still follows each item's ID: ID 2 is unlocked through prefs and ID 1 is locked.
		Assert.Equal(new[] { false, true, false }, items.ConvertAll(i => i.locked));

		items[0].ViewMedia();
		// Previous from the first entry wraps to the end of the list, and the current item becomes
		// 2.
		media.imagePanel.GetComponent<MediaPanel>().ViewPrevious();
		Host.Run(0.1f);
		Assert.Equal(2, media.currentItemID);
		media.imagePanel.GetComponent<MediaPanel>().ViewNext();
		Host.Run(0.1f);
		// Next from there wraps back to item 0.
		Assert.Equal(0, media.currentItemID);
	}
}
