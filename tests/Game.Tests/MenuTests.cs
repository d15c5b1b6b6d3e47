/*
 * Exercises the menus: panel opening and selection, the password gate, main menu buttons by
 * progress, input hints, avatar choice, level select and starting play. Tests either build a small
 * hand-made frame with Menu inside Host.Load, add their panels and then call Open, or run the full
 * boot with Boot and press buttons found by path under the panel manager. Buttons are driven with
 * ExecuteEvents submit and pointer-enter events rather than clicks. Results are read from the
 * selected object, the current panel and PlayerPrefs. The loaded list collects the level scenes
 * Boot registers, so a test can see which scene a button asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
	GameManager gm;
	PanelManager pm;
	HUDManager hud;
	EventSystem es;
	/// <summary>
	/// Names of the registered level scenes, in the order they were loaded; only Boot registers
	/// any.
	/// </summary>
	readonly List<string> loaded = new List<string>();

	// The menu's frame: a game manager that is not booting, and the UI scene's event system, options, HUD and a panel
	// manager, which stays off until Open.
	void Menu(params int[] levels)
	{
		// The game manager is turned off so its boot does not run in this hand-made frame.
		gm = Make<GameManager>("GameManager");
		gm.enabled = false;
		gm.worlds = levels.Select(n => new GameManager.Levels { levels = new int[n] }).ToArray();
		es = Make<EventSystem>("EventSystem");
		Make<GameOptions>("GameOptions").languageNames = new[] { "English" };
		hud = Hud();
		hud.gameObject.AddComponent<InputSourceDetection>();
		hud.pauseButton = Make<PauseButton>("Pause", hud.transform);
		pm = Make<PanelManager>("Panels");
		// Kept off so it opens nothing until Open, after the test has made its panels;
		// initiallyOpen starts as the main menu.
		pm.enabled = false;
		pm.initiallyOpen = pm.mainMenu = Panel("MainMenu");
	}

	// The boot through the start's scenes, first added to its first scene; the levels it lacks are recorded when asked for.
	void Boot(Action first = null)
	{
		// Loading either of these scenes only records its name, so no level object appears.
		foreach (var name in new[] { "World1Level0", "World2Level2" }) Host.Scene(name, () => loaded.Add(name));
		// The start has no password screen.
		BootToMenu(() => { gm = Object.FindObjectOfType<GameManager>(); first?.Invoke(); }, () => PanelManager.instance.passwordScreen = Panel("Password"));
		pm = PanelManager.instance;
	}

	/// <summary>
	/// Sets the first panel and enables the panel manager, which then opens it.
	/// </summary>
	void Open(Animator first)
	{
		pm.initiallyOpen = first;
		pm.enabled = true;
	}

	/// <summary>
	/// A button, plus any extra component types on the same object, under parent.
	/// </summary>
	static Button Btn(string name, Component parent, params Type[] more)
	{
		return Make(name, parent.transform, new[] { typeof(Button) }.Concat(more).ToArray()).GetComponent<Button>();
	}

	static void Press(Component b) { Press(b.gameObject); }
	/// <summary>
	/// A submit event, as from keyboard or pad, sent to the object; Hover sends pointer enter
	/// instead.
	/// </summary>
	static void Press(GameObject b) { ExecuteEvents.Execute(b, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler); }
	static void Hover(Component b) { ExecuteEvents.Execute(b.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler); }
	/// <summary>
	/// The path is relative to the panel manager, as laid out by the booted UI scene.
	/// </summary>
	GameObject Find(string path) { return pm.transform.Find(path).gameObject; }
	static GameObject Selected { get { return EventSystem.current.currentSelectedGameObject; } }

	[Fact]
	public void BootToMainMenu()
	{
		// World 1 level 1 is completed and level 2 open.
		PlayerPrefs.SetInt("World1Level1", 2);
		PlayerPrefs.SetInt("World1Level2", 1);
		Boot();
		// What the UI, audio and world 1 background scenes hold, and no level.
		Assert.True(gm.jukebox != null && gm.jukebox == Object.FindObjectOfType<Jukebox>());
		Assert.Equal("World1Background", gm.background.name);
		Assert.NotNull(gm.backgroundCamera);
		Assert.Null(Object.FindObjectOfType<GameLevel>());
		Assert.Empty(loaded);
		// The current unlocked level is the open one, (1, 2); the booted game has two worlds of
		// three levels, with states read from prefs.
		Assert.Equal(new[] { 1, 2 }, new[] { gm.currentUnlockedWorld, gm.currentUnlockedlevel });
		Assert.Equal(new[] { 2, 1, 0, 0, 0, 0 }, gm.worlds.SelectMany(w => w.levels));
		// The loading screen is off, the main menu open and the menu ambiance playing.
		Assert.False(Host.Get<GameObject>(HUDManager.instance, "loadingScreen").activeSelf);
		Assert.Same(pm.mainMenu, pm.CurrentPanel);
		Assert.True(gm.menuAmbiance.GetComponent<AudioSource>().isPlaying);
	}

	[Theory]
	[InlineData(true, 1, false)]
	[InlineData(false, 1, true)]
	[InlineData(true, 0, true)]
	public void PasswordAskedUnlessSessionKeptOpen(bool keepSessionOpen, int sessionOpen, bool asked)
	{
		// The password is skipped only when the session is kept open and the saved SessionOpen
		// flag is 1; the other two rows ask for it.
		PlayerPrefs.SetInt("SessionOpen", sessionOpen);
		Boot(() =>
		{
			Host.Set(gm, "askPassword", true);
			gm.keepSessionOpen = keepSessionOpen;
		});
		Assert.Same(asked ? pm.passwordScreen : pm.mainMenu, pm.CurrentPanel);
	}

	[Fact]
	public void PasswordGate()
	{
		InputField field = null;
		Animator gate = null, start = null;
		Host.Load(() =>
		{
			Menu(1);
			gm.password = "abc123";
			gm.keepSessionOpen = true;
			gm.jukebox = Make<Jukebox>("Jukebox");
			gm.jukebox.defaultClips = new[] { AudioClip.Create("menu", 44100, 1, 44100, false) };
			// playOnAwake is set, yet the jukebox stays silent until the password is right.
			gm.jukebox.GetComponent<AudioSource>().playOnAwake = true;
			gate = Panel("Password");
			gate.gameObject.SetActive(true);
			field = Make<InputField>("Field", gate.transform);
			var screen = gate.gameObject.AddComponent<PasswordScreen>();
			Host.Set(screen, "passwordField", field);
			screen.startPanel = start = Panel("Start");
		});
		Open(gate);
		Host.Frame();
		var music = gm.jukebox.GetComponent<AudioSource>();
		Assert.False(music.isPlaying);
		// The password field gets focus when the gate opens.
		Assert.Same(field.gameObject, Selected);

		// A wrong entry clears the field and keeps the gate open and the music off.
		field.text = "wrong1";
		field.onEndEdit.Invoke(field.text);
		Assert.Equal("", field.text);
		Assert.True(gate.gameObject.activeSelf);
		Assert.False(music.isPlaying);

		// The right entry unlocks, swaps the gate for the start panel, starts the music and,
		// because keepSessionOpen is set, saves SessionOpen as 1.
		field.text = "abc123";
		field.onEndEdit.Invoke(field.text);
		Assert.True(gm.unlocked);
		Assert.Same(start, pm.CurrentPanel);
		Assert.False(gate.gameObject.activeSelf);
		Assert.True(music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("SessionOpen"));
	}

	[Fact]
	public void MainMenuButtonsByProgressAndQuit()
	{
		Animator menu = null, confirm = null;
		GameObject[] buttons = null;
		Host.Load(() =>
		{
			// Two worlds, of two and three levels; the buttons are ordered New Game, Continue,
			// Load Level, Quit.
			Menu(2, 3);
			menu = Panel("MainMenu");
			var kinds = new[] { typeof(NewGameButton), typeof(ContinueButton), typeof(LoadLevelButton), typeof(QuitButton) };
			buttons = kinds.Select(k => Btn(k.Name, menu, k).gameObject).ToArray();
			Host.Set(menu.gameObject.AddComponent<SetMainMenuButtons>(), "buttons", buttons.Select(b => b.GetComponent<MainMenuButton>()).ToArray());
			var quit = buttons[3].GetComponent<QuitButton>();
			Host.Set(quit, "quitPanel", confirm = Panel("QuitConfirm"));
			buttons[3].GetComponent<Button>().onClick.AddListener(quit.Quit);
		});
		// One digit per button, 1 when it is shown.
		Func<string> shown = () => string.Concat(buttons.Select(b => b.activeSelf ? "1" : "0"));
		Open(menu);
		// With no progress only New Game and Quit show, and New Game is selected.
		Assert.Equal("1001", shown());
		Assert.Same(buttons[0], Selected);

		// Quit with a confirm panel opens that panel instead of quitting.
		Press(buttons[3]);
		Assert.Same(confirm, pm.CurrentPanel);
		// With the tutorial done and world 1 level 2 open, New Game hides and Continue, Load Level
		// and Quit show, with Continue selected.
		PlayerPrefs.SetInt("Tutorial", 2);
		PlayerPrefs.SetInt("World1Level1", 2);
		PlayerPrefs.SetInt("World1Level2", 1);
		pm.OpenPanel(menu);
		Assert.Equal("0111", shown());
		Assert.Same(buttons[1], Selected);

		pm.OpenPanel(confirm);
		// Once the last level, world 2 level 3, is completed, Continue hides as well when the menu
		// reopens.
		PlayerPrefs.SetInt("World2Level3", 2);
		pm.OpenPanel(menu);
		Assert.Equal("0011", shown());

		// Without a confirm panel, Quit asks the application to quit straight away.
		Host.Set(buttons[3].GetComponent<QuitButton>(), "quitPanel", null);
		Assert.False(Host.QuitRequested);
		Press(buttons[3]);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PanelNavigation()
	{
		Animator main = null, options = null, controls = null, pause = null;
		Button toOptions = null, ok = null, toControls = null, scroll = null;
		Host.Load(() =>
		{
			Menu(1);
			// Cheats are on so the cheat button is shown, yet selection still passes over it.
			gm.useCheats = true;
			es.gameObject.AddComponent<ControllerRefocus>();
			main = Panel("Main");
			toOptions = Btn("Options", main);
			options = Panel("Options");
			Btn("Cheat", options, typeof(CheatButton));
			Btn("Locked", options).interactable = false;
			ok = Btn("Ok", options, typeof(UIMenuButton));
			var hidden = Btn("Hidden", options);
			hidden.gameObject.SetActive(false);
			toControls = Btn("Controls", options);
			// Ok points down and up at a hidden button, whose own down leads to Controls and which
			// has no up target.
			ok.navigation = new Navigation { selectOnDown = hidden, selectOnUp = hidden }; // hidden leads nowhere up
			hidden.navigation = new Navigation { selectOnDown = toControls };
			Host.Set(Btn("Back", options, typeof(BackButton)).GetComponent<BackButton>(), "panelToBackTo", main);
			controls = Panel("Controls");
			Host.Set(controls.gameObject.AddComponent<ControlsScreen>(), "eventSystem", es);
			Host.Set(Btn("Back", controls, typeof(BackButton)).GetComponent<BackButton>(), "useLastPanel", true);
			es.firstSelectedGameObject = (scroll = Btn("Scroll", controls)).gameObject;
			pause = Panel("Pause");
			Btn("Back", pause, typeof(BackButton)).GetComponent<BackButton>().directAccess = true;
			toOptions.onClick.AddListener(() => pm.OpenPanel(options));
			toControls.onClick.AddListener(() => pm.OpenPanel(controls));
		});
		Open(main);
		Assert.Same(toOptions.gameObject, Selected);

		Press(toOptions);
		Assert.False(main.gameObject.activeSelf);
		Assert.True(options.GetBool("Open"));
		// Opening Options selects Ok, passing the cheat and non-interactable buttons, and Ok's
		// navigation is rewritten around the hidden button: down to Controls, up to nothing.
		Assert.Same(ok.gameObject, Selected);
		Assert.Same(toControls, ok.navigation.selectOnDown);
		Assert.Null(ok.navigation.selectOnUp);

		Press(toControls);
		Assert.False(options.gameObject.activeSelf);
		// The controls screen selects the event system's first selected object after a short wait.
		Host.Run(0.2f);
		Assert.Same(scroll.gameObject, Selected);
		// Back on Controls, set to useLastPanel, returns to Options; Options' Back goes to Main
		// and reselects the button that opened Options.
		Tap("Back");
		Assert.Same(options, pm.CurrentPanel);
		Tap("Back");
		Assert.Same(main, pm.CurrentPanel);
		Assert.False(options.gameObject.activeSelf);
		Assert.Same(toOptions.gameObject, Selected);

		// A directAccess Back closes the pause panel outright, restores time scale 1 and clears
		// canShowCursor.
		pm.OpenPanel(pause);
		Time.timeScale = 0;
		gm.canShowCursor = true;
		Tap("Back");
		Assert.Null(pm.CurrentPanel);
		Assert.False(pause.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gm.canShowCursor);
	}

	[Fact]
	public void InputSourceSwitchesHintsAndCursor()
	{
		Animator panel = null;
		CanvasGroup keys = null, pad = null, blocker = null;
		Host.Load(() =>
		{
			Menu(1);
			gm.canShowCursor = true;
			// The mouse blocker is the canvas group that ShowMouseCursor turns on and off.
			Host.Set(hud.gameObject.AddComponent<ShowMouseCursor>(), "mouseBlocker", blocker = Make<CanvasGroup>("Blocker"));
			panel = Panel("Options");
			var hints = panel.gameObject.AddComponent<GameHintBoxSetter>();
			keys = Make("KeyHint", panel.transform, typeof(CanvasGroup), typeof(FadeCanvasGroup)).GetComponent<CanvasGroup>();
			pad = Make("PadHint", panel.transform, typeof(CanvasGroup), typeof(FadeCanvasGroup)).GetComponent<CanvasGroup>();
			Host.Set(hints, "keyboardHintBox", new[] { keys.gameObject });
			Host.Set(hints, "joystickHintBox", new[] { pad.gameObject });
			Host.Set(hints, "mobileHintBox", new GameObject[0]);
		});
		// Keyboard is the starting input: its hint is fully shown, the pad hint inactive and the
		// cursor visible.
		Open(panel);
		Host.Run(1f);
		Assert.Equal(1f, keys.alpha);
		Assert.False(pad.gameObject.activeSelf);
		Assert.True(Cursor.visible);

		// A joystick axis fades the pad hint in (alpha still under 1 when it appears), hides the
		// keyboard hint and the cursor, and lets raycasts through the blocker.
		Host.Axis("HorizJoystick", 1f);
		Assert.True(Host.Until(() => pad.gameObject.activeSelf, 1f));
		Assert.True(pad.alpha < 1f);
		Host.Run(1f);
		Assert.Equal(1f, pad.alpha);
		Assert.False(keys.gameObject.activeSelf);
		Assert.False(Cursor.visible);
		Assert.False(blocker.blocksRaycasts);

		// Keyboard axis input switches everything back.
		Host.Axis("HorizJoystick", 0f);
		Host.Axis("HorizKeyboard", -1f);
		Host.Run(1f);
		Assert.Equal(1f, keys.alpha);
		Assert.True(keys.gameObject.activeSelf);
		Assert.False(pad.gameObject.activeSelf);
		Assert.True(Cursor.visible);
		Assert.True(blocker.blocksRaycasts);
	}

	[Fact]
	public void ChoosingTheAvatar()
	{
		Animator choose = null, next = null;
		Button female = null, male = null;
		SpriteRenderer maleSprite = null, femaleSprite = null;
		Transform hat = null;
		GameObject prefab = null;
		Host.Load(() =>
		{
			Menu(1);
			choose = Panel("ChooseAvatar");
			var chooser = choose.gameObject.AddComponent<ChooseAvatar>();
			female = Btn("Female", choose);
			male = Btn("Male", choose);
			female.onClick.AddListener(() => chooser.SetAvatar(true));
			male.onClick.AddListener(() => chooser.SetAvatar(false));
			Host.Set(chooser, "nextPanel", next = Panel("Tutorial"));
			var gender = Make<CharacterGender>("Avatar", next.transform);
			Host.Set(gender, "maleSprite", maleSprite = Make<SpriteRenderer>("Male", gender.transform));
			Host.Set(gender, "femaleSprite", femaleSprite = Make<SpriteRenderer>("Female", gender.transform));
			Host.Set(gender, "hardhat", hat = Make("Hardhat", maleSprite.transform).transform);
			prefab = Make("AvatarPrefab");
			prefab.SetActive(false);
			Make<SetAvatar>("SetAvatar").avatarPrefab = prefab;
		});
		Open(choose);
		Host.Frame();
		// SetAvatar hands its prefab to the game manager and then removes itself.
		Assert.Same(prefab, gm.avatarPrefab);
		Assert.Null(Object.FindObjectOfType<SetAvatar>());

		// Choosing female saves the option and the pref as 1, opens the next panel, shows the
		// female sprite and moves the hardhat under it.
		Press(female);
		Assert.True(GameOptions.instance.femaleAvatar);
		Assert.Same(next, pm.CurrentPanel);
		Assert.True(femaleSprite.enabled);
		Assert.False(maleSprite.enabled);
		Assert.Same(femaleSprite.transform, hat.parent);
		Assert.Equal(1, PlayerPrefs.GetInt("femaleAvatar"));

		pm.OpenPanel(choose);
		Press(male);
		Assert.False(GameOptions.instance.femaleAvatar);
		Assert.True(maleSprite.enabled);
		Assert.False(femaleSprite.enabled);
		Assert.Same(maleSprite.transform, hat.parent);
		// The default of 5 shows that the key was written as 0 rather than missing.
		Assert.Equal(0, PlayerPrefs.GetInt("femaleAvatar", 5));
	}

	[Fact]
	public void StartPlayFromMenu()
	{
		Boot();
		Assert.Equal(new[] { 2, 3 }, new[] { gm.currentUnlockedWorld, gm.currentUnlockedlevel });
		Press(Find("Main Menu/New Game"));
		Press(Find("Choose Avatar/Female"));
		var prompt = pm.CurrentPanel;
		// Yes loads the tutorial scene World1Level0, which here only records its name.
		Press(Find("Tutorial Prompt/Yes"));
		Host.Frame();
		Assert.Equal("World1Level0", loaded.Last());
		Assert.Null(Object.FindObjectOfType<GameLevel>());
		pm.OpenPanel(prompt);
		// No skips the tutorial: the real first level loads and opens in prefs, the tutorial is
		// marked done (2), and the current level resets to (1, 1).
		Press(Find("Tutorial Prompt/No"));
		Host.Frame();
		Assert.NotNull(Object.FindObjectOfType<World1Level1>());
		Assert.Equal(1, PlayerPrefs.GetInt("World1Level1"));
		Assert.Equal(2, PlayerPrefs.GetInt("Tutorial"));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { gm.worlds[0].levels[0], gm.currentUnlockedWorld, gm.currentUnlockedlevel });
	}

	[Fact]
	public void LevelStatesFromPrefs_PlayButtons_FirstLevelRaisedOnlyWhenLocked()
	{
		Button first = null;
		PlayerPrefs.SetInt("Tutorial", 2);
		PlayerPrefs.SetInt("World1Level1", 2);
		PlayerPrefs.SetInt("World1Level2", 2);
		PlayerPrefs.SetInt("World1Level3", 1);
		PlayerPrefs.SetInt("World2Level2", 1);
		Boot(() =>
		{
			first = Btn("Play", Make("Buttons").transform, typeof(SetPlayButton));
			Host.Set(first.GetComponent<SetPlayButton>(), "loadFirstLevel", true);
		});
		// Prefs give tutorial done and a current unlocked level of (2, 2), the open level furthest
		// along.
		Assert.Equal(2, gm.tutorialLevelStatus);
		Assert.Equal(new[] { 2, 2 }, new[] { gm.currentUnlockedWorld, gm.currentUnlockedlevel });
		Assert.Equal(new[] { 2, 2, 1, 0, 1, 0 }, gm.worlds.SelectMany(w => w.levels));
		// Continue loads the scene of the current unlocked level.
		Press(Find("Main Menu/Continue"));
		Host.Frame();
		Assert.Equal("World2Level2", loaded.Last());
		Assert.Null(Object.FindObjectOfType<GameLevel>());
		// The first-level button plays world 1 level 1 and keeps its completed state 2.
		Press(first);
		Host.Frame();
		Assert.NotNull(Object.FindObjectOfType<World1Level1>());
		Assert.Equal(2, PlayerPrefs.GetInt("World1Level1"));
		Assert.Equal(new[] { 2, 2, 2 }, new[] { gm.worlds[0].levels[0], gm.currentUnlockedWorld, gm.currentUnlockedlevel });
	}

	// A level select for two worlds of three levels, with its hover label, outline and stars.
	Animator LevelSelect(out Button[] b, out LevelLabel label, out Button tutorial)
	{
		// Two worlds of three level buttons, stored world by world so world w, level l sits at w *
		// 3 + l; each button has a 1-based world and level and is wired to load on click.
		var select = Panel("LevelSelect");
		var manager = select.gameObject.AddComponent<LevelButtonManager>();
		manager.buttonPointer = new[] { Make<Image>("PointerMale", select.transform), Make<Image>("PointerFemale", select.transform) };
		manager.useCurrentLevelAsDefault = true;
		// The tutorial button is what the select falls back to for a saved level of 0.
		Host.Set(manager, "tutorialSelectable", tutorial = Btn("Tutorial", select));
		label = Make<LevelLabel>("Label", select.transform);
		Host.Set(label, "worldNames", new[] { "Downtown", "Harbour" });
		foreach (var f in new[] { "worldLabel", "headerLabel", "numberLabel", "lockedLabel", "highScoreLabel", "bestTimeLabel" })
			Host.Set(label, f, Make<Text>(f, label.transform));
		Host.Set(label, "levelNameSpacer", Make<LayoutElement>("Spacer", label.transform));
		Host.Set(label, "highScoregroup", Make<VerticalLayoutGroup>("Score", label.transform));
		Host.Set(label, "bestTimeGroup", Make<VerticalLayoutGroup>("Time", label.transform));
		var stars = Make<StarDisplay>("Stars", label.transform);
		// Unearned stars are black, so lit ones read white.
		Host.Set(stars, "starOffColor", Color.black);
		Host.Set(stars, "stars", N(3, i => Make<Image>("Star" + i, stars.transform)));
		Host.Set(label, "stars", stars);
		var list = new Button[6];
		manager.worlds = new LevelButtonManager.Levels[2];
		for (int w = 0; w < 2; w++)
		{
			var building = Make<SetLevelOutline>("Building" + w, select.transform);
			Host.Set(building, "buildingOutline", Make<Image>("Outline", building.transform));
			for (int l = 0; l < 3; l++)
			{
				var button = list[w * 3 + l] = Btn("Level" + (w + 1) + "-" + (l + 1), building, typeof(LevelLoadButton));
				var load = button.GetComponent<LevelLoadButton>();
				Host.Set(load, "world", w + 1);
				Host.Set(load, "level", l + 1);
				Host.Set(load, "levelLabel", label);
				button.onClick.AddListener(load.LoadLevel);
			}
			manager.worlds[w] = new LevelButtonManager.Levels { levelButtons = list.Skip(w * 3).Take(3).ToArray() };
		}
		b = list;
		return select;
	}

	[Fact]
	public void LevelSelectShowsProgressAndPlays()
	{
		Animator select = null;
		Button[] b = null;
		LevelLabel label = null;
		bool played = false;
		Host.Load(() =>
		{
			Menu(2, 3);
			// Current unlocked level (1, 2): only the buttons up to it are interactable and, with
			// useCurrentLevelAsDefault, b[1] is selected.
			gm.currentUnlockedWorld = 1;
			gm.currentUnlockedlevel = 2;
			select = LevelSelect(out b, out label, out _);
		});
		Host.Scene("World1Level2", () => played = true);
		Open(select);
		Assert.Equal("110000", string.Concat(b.Select(x => x.interactable ? "1" : "0")));
		Assert.Same(b[1].gameObject, Selected);

		// Saved results for world 1 level 1 fill the label on hover.
		PlayerPrefs.SetInt("world1level1stars", 2);
		PlayerPrefs.SetInt("world1level1score", 12345);
		PlayerPrefs.SetFloat("world1level1besttime", 75.5f);
		Func<string, Text> text = n => Host.Get<Text>(label, n);
		Func<string, GameObject> group = n => Host.Get<Component>(label, n).gameObject;
		Hover(b[0]);
		Assert.Equal("Downtown", text("worldLabel").text);
		Assert.Equal("1 - 1", text("numberLabel").text);
		Assert.False(text("lockedLabel").gameObject.activeSelf);
		// The score gets a thousands separator, 75.5 s shows as 1:15, and two of three stars are
		// lit.
		Assert.Equal("12,345", text("highScoreLabel").text);
		Assert.Equal("1:15", text("bestTimeLabel").text);
		var stars = Host.Get<Image[]>(Host.Get<StarDisplay>(label, "stars"), "stars");
		Assert.Equal(new[] { Color.white, Color.white, Color.black }, stars.Select(s => s.color));

		// A locked level shows the locked label and hides its score group, and pressing it leaves
		// the panel open.
		Hover(b[3]);
		Assert.Equal("Harbour", text("worldLabel").text);
		Assert.Equal("2 - 1", text("numberLabel").text);
		Assert.True(text("lockedLabel").gameObject.activeSelf);
		Assert.False(group("highScoregroup").activeSelf);
		Press(b[3]);
		Assert.Same(select, pm.CurrentPanel);

		Hover(b[1]);
		// Levels with no saved results show N/A.
		Assert.Equal("N/A", text("highScoreLabel").text);
		Assert.Equal("N/A", text("bestTimeLabel").text);
		// Pressing an open level saves it as last selected, closes the panel and loads its scene
		// on the next frame.
		Press(b[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("lastSelectedWorld"));
		Assert.Equal(2, PlayerPrefs.GetInt("lastSelectedLevel"));
		Assert.Null(pm.CurrentPanel);
		Assert.False(select.gameObject.activeSelf);
		Host.Frame();
		Assert.True(played);
		Assert.Equal(2, gm.levelIndex);
	}

	[Fact]
	public void Selection_SkipsHiddenLockedAndCheatButtons_AndLevelSelectDefaults()
	{
		Animator panel = null, keep = null, select = null;
		Button first = null, tutorial = null;
		Button[] b = null;
		Host.Load(() =>
		{
			Menu(2, 3);
			gm.useCheats = true;
			panel = Panel("Panel");
			// Candidates the first selection must pass over: an inactive button, a
			// non-interactable one, one inside a non-interactable CanvasGroup, and a cheat button.
			Btn("Hidden", panel).gameObject.SetActive(false);
			Btn("Locked", panel).interactable = false;
			var group = Make<CanvasGroup>("Group", panel.transform);
			group.interactable = false;
			Btn("InLockedGroup", group);
			Btn("Cheat", panel, typeof(CheatButton));
			first = Btn("First", panel);
			Btn("Second", panel);
			keep = Panel("Keep");
			// A panel tagged DontSelectUIElement leaves nothing selected.
			keep.tag = "DontSelectUIElement";
			Btn("Button", keep);
			select = LevelSelect(out b, out _, out tutorial);
		});
		Open(panel);
		Assert.Same(first.gameObject, Selected);
		pm.OpenPanel(keep);
		Assert.Null(Selected);

		// With world 2 level 3 completed and world 2 level 1 saved as last selected, the select
		// opens on b[3].
		PlayerPrefs.SetInt("World2Level3", 2);
		PlayerPrefs.SetInt("lastSelectedWorld", 2);
		PlayerPrefs.SetInt("lastSelectedLevel", 1);
		pm.OpenPanel(select);
		Assert.Same(b[3].gameObject, Selected);
		pm.OpenPanel(panel);
		// A saved last level of 0 selects the tutorial button.
		PlayerPrefs.SetInt("lastSelectedWorld", 1);
		PlayerPrefs.SetInt("lastSelectedLevel", 0);
		pm.OpenPanel(select);
		Assert.Same(tutorial.gameObject, Selected);
	}
}
