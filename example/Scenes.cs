/*
 * Builds every scene of the game as code, creating objects with the game's components and filling
 * their private serialized fields by name through Set, which passes each name and value pair to
 * Host.Set. Register maps scene names to the builders that Host runs when a scene is loaded by
 * name; BuildFirst builds the first scene directly inside Host.Load. The first scene holds the
 * camera, the managers and an inactive Prefabs holder with the avatar and girder; BuildUI,
 * BuildAudio, BuildBackground and BuildLevel build the rest. BuildUI moves the media list made by
 * BuildFirst into the gallery panel when a MediaManager exists. GroundLayer ties the ground,
 * girder layers and avatar's ground masks together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code with the game's own classes as the editor would have saved
/// them: the first scene, and the scenes the game loads by name.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// One layer shared by the level's ground, girders and the avatar's ground, ceiling and wall
	/// masks; as a mask it becomes 1 &lt;&lt; 8 = 256.
	/// </summary>
	const int GroundLayer = 8;

	/// <summary>
	/// Must run before Host.Load, so scenes loaded by name find their builders.
	/// </summary>
	public static void Register()
	{
		Host.Scene("UI", BuildUI);
		Host.Scene("audio", BuildAudio);
		Host.Scene("World1Background", BuildBackground);
		Host.Scene("World1Level1", BuildLevel);
	}

	// The scene the engine opens first; call it inside Host.Load.
	public static void BuildFirst()
	{
		// The MainCamera tag is what Camera.main looks up.
		var camera = Go("Main Camera", null, typeof(Camera), typeof(CameraFollow));
		camera.tag = "MainCamera";
		// At z -10 the camera sits in front of the 2D objects at z 0.
		camera.transform.position = new Vector3(0f, 0f, -10f);

		// Prefabs are assets, not scene objects: an inactive holder keeps them from running.
		var prefabs = Go("Prefabs", null);
		prefabs.SetActive(false);

		var game = Add<GameManager>("GameManager", null);
		// Two worlds of three level entries each, matching the two buildings of three floors built
		// in BuildTally; both indexes are set to 1 by one chained assignment.
		game.worlds = new[] { new GameManager.Levels { levels = new int[3] }, new GameManager.Levels { levels = new int[3] } };
		game.worldIndex = game.levelIndex = 1;
		game.avatarPrefab = Avatar(prefabs.transform);

		// Set returns its target, so it can wrap the component that Add just created.
		Set(Add<GameOptions>("GameOptions", null), "languageNames", new[] { "English", "Spanish" });
		Add<RivetManager>("RivetManager", null).rivetHeaters = new List<SpewRivets>();

		// The gallery's items; the UI scene's media panel shows this list.
		var media = Add<MediaManager>("MediaManager", null);
		Set(media, "numberOfFreeMedia", 1);
		var list = Go("Media List", media.transform, typeof(RectTransform)).transform;
		// One set of three labels is shared by both items.
		var infobox = new[] { Label("Item Name", list), Label("Item Date", list), Label("Item Description", list) };
		media.mediaItems = new List<MediaListItem> { Item(list, 0, "Hardhat", "1931", infobox), Item(list, 1, "Crane", "1958", infobox) };
	}

	static MediaListItem Item(Transform list, int id, string file, string date, Text[] infobox)
	{
		// Clicking the item's button calls its ViewMedia, which is what Program's gallery click
		// triggers.
		var item = UI(list, "Item " + id, typeof(Button), typeof(MediaListItem)).GetComponent<MediaListItem>();
		item.ID = id;
		item.mediaType = MediaManager.MediaType.Image;
		item.mediaFileName = file;
		item.date = date;
		// Each thumbnail is a blank sprite named after the item's file.
		item.thumbnailSource = Blank(file);
		item.GetComponent<Button>().onClick.AddListener(item.ViewMedia);
		// Fields go in name and value pairs; the lock icon and thumbnail are blank placeholders.
		Set(item, "lockIcon", Blank("Lock"), "label", Label("Label", item.transform), "mediaThumbnail", Add<Image>("Thumbnail", item.transform),
			"newStar", Add<Image>("New", item.transform), "infoboxName", infobox[0], "infoboxDate", infobox[1], "infoboxDescription", infobox[2]);
		return item;
	}

	// The avatar with every part its classes look up by name or type.
	static GameObject Avatar(Transform prefabs)
	{
		// All of the avatar's components are added at once, before any of the fields below are
		// filled.
		var avatar = Go("Avatar", prefabs, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(Inventory), typeof(AvatarHealth),
			typeof(BuildPlatform), typeof(SpriteCharacter2D), typeof(SpriteCharacter2DUserControl));
		avatar.tag = "Player";
		var body = avatar.transform;
		// With a 0.5 by 1 collider, the ground and ceiling checks at y ±0.5 sit on its bottom and
		// top edges, and the wall check at x 0.3 lies just past its half-width of 0.25.
		avatar.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 1f);
		Go("GroundCheck", body).transform.localPosition = new Vector3(0f, -0.5f);
		Go("CeilingCheck", body).transform.localPosition = new Vector3(0f, 0.5f);
		Go("WallCheck", body).transform.localPosition = new Vector3(0.3f, 0f);

		var sprite = Go("Sprite", body, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(SpriteSnap), typeof(Footsteps), typeof(CharacterGender));
		var male = Add<SpriteRenderer>("Male", sprite.transform);
		var female = Add<SpriteRenderer>("Female", sprite.transform);
		// The hardhat hangs under the male renderer and starts hidden; Inventory keeps a reference
		// to it.
		var hardhat = Add<SpriteRenderer>("Hardhat", male.transform);
		hardhat.enabled = false;
		Set(sprite.GetComponent<CharacterGender>(), "maleSprite", male, "femaleSprite", female, "hardhat", hardhat.transform);
		// One step clip serves all three surface sounds.
		var steps = new[] { Clip("Step", 0.2f) };
		Set(sprite.GetComponent<Footsteps>(), "feetAudioSource", sprite.GetComponent<AudioSource>(), "girderSound", steps, "concreteSound", steps, "woodSound", steps,
			"girderMaterial", new PhysicsMaterial2D("Girder"), "concreteMaterial", new PhysicsMaterial2D("Concrete"), "woodMaterial", new PhysicsMaterial2D("Wood"));

		// BuildPlatform's Awake finds this marker with GetComponentInChildren, so it must stay a
		// child of the avatar when the avatar is built.
		var buildPoint = Go("BuildPoint", body, typeof(SpriteSnap), typeof(BuildPointPosition));
		Set(buildPoint.GetComponent<BuildPointPosition>(), "spriteAnimator", sprite.GetComponent<Animator>(), "jumpOffset", 0.5f);
		var buildSound = Add<AudioSource>("Build Sound", body);
		buildSound.clip = Clip("Clank", 0.3f);

		var inventory = avatar.GetComponent<Inventory>();
		inventory.miscItems = new List<MiscItemCollectible>();
		inventory.hardhatSprite = hardhat;
		Set(avatar.GetComponent<BuildPlatform>(), "girderPrefab", Girder(prefabs), "buildSound", buildSound);
		// An int converts to a LayerMask directly, giving a mask of only the ground layer.
		LayerMask ground = 1 << GroundLayer;
		Set(avatar.GetComponent<SpriteCharacter2D>(), "m_WhatIsGround", ground, "m_WhatIsCeiling", ground, "m_WhatIsWall", ground,
			"wallBounceCurve", new AnimationCurve(), "wallBounceDuration", 0.3f, "jumpSound", Clip("Jump", 0.3f), "hangSound", Clip("Hang", 0.3f));
		Set(avatar.GetComponent<SpriteCharacter2DUserControl>(), "holdToRemoveThreshold", 0.5f, "highJumpDuration", 0.3f);
		return avatar;
	}

	static GameObject Girder(Transform prefabs)
	{
		// BuildPlatform needs a OneWayPlatform on this object, and Program counts its copies by
		// their "Girder(Clone)" name.
		var girder = Go("Girder", prefabs, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(OneWayPlatform));
		girder.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.1f);
		var edge = Go("Edge", girder.transform, typeof(EdgeCollider2D));
		// The girder and its edge go on the ground layer, so the avatar's ground masks see them;
		// BuildPlatform's default search mask includes every layer.
		girder.layer = edge.layer = GroundLayer;
		return girder;
	}

	// The HUD and every menu panel, on one canvas.
	static void BuildUI()
	{
		var canvas = UI(null, "Canvas", typeof(Canvas)).transform;
		// Program's clicks build their event data from EventSystem.current, which this object
		// provides.
		Go("EventSystem", null, typeof(EventSystem));

		var hud = UI(canvas, "HUD", typeof(HUDManager), typeof(InputSourceDetection), typeof(PauseGame)).GetComponent<HUDManager>();
		var inventory = UI(canvas, "Inventory Box", typeof(Image), typeof(InventoryBox));
		// Four slots, each with a Count label that Program's HUD printout parses.
		var slots = Enumerable.Range(1, 4).Select(i => Add<Image>("Slot " + i, inventory.transform)).ToArray();
		foreach (var slot in slots)
			Label("Count", slot.transform);
		// Seven named icons plus eight food icons give fifteen blank sprites.
		var icons = new[] { "Rivet", "Bolt", "Spud Wrench", "Blueprint", "Gloves", "Pine Branch", "Clipboard" }
			.Concat(Enumerable.Range(1, 8).Select(i => "Food " + i)).Select(Blank).ToArray();
		Set(inventory.GetComponent<InventoryBox>(), "imageSlots", slots, "images", icons);

		var skip = UI(canvas, "Skip Message", typeof(GameHintBoxSetter));
		Set(skip.GetComponent<GameHintBoxSetter>(), "keyboardHintBox", new GameObject[0], "joystickHintBox", new GameObject[0], "mobileHintBox", new GameObject[0]);
		// The skip message starts inactive; Program waits for it to become active.
		skip.SetActive(false);
		var timer = UI(canvas, "Timer", typeof(Text), typeof(CanvasGroup), typeof(Animator), typeof(CountdownTimer));
		var pause = UI(canvas, "Pause Button", typeof(Button), typeof(CanvasGroup), typeof(PauseButton));
		var loading = UI(canvas, "Loading Screen", typeof(Image));

		var menus = UI(canvas, "Menus", typeof(PanelManager)).GetComponent<PanelManager>();
		var m = menus.transform;
		// Panel builds each panel inactive with an Animator first, and PanelManager works with
		// those Animators.
		var mainMenu = Panel(m, "Main Menu", typeof(SetMainMenuButtons));
		var avatarChoice = Panel(m, "Choose Avatar", typeof(ChooseAvatar));
		var tutorial = Panel(m, "Tutorial Prompt", typeof(PlayTutorialButton));
		var options = Panel(m, "Options", typeof(BackButton));
		var credits = Panel(m, "Credits", typeof(BackButton));
		var gallery = Panel(m, "Media", typeof(BackButton));
		var imagePanel = Panel(m, "Image", typeof(ImagePanel), typeof(BackButton));
		var pausePanel = Panel(m, "Pause", typeof(GameHintBoxSetter));
		var tally = Panel(m, "Level Tally", typeof(LevelTally), typeof(LevelComplete));

		var newGame = Button(mainMenu, "New Game", () => menus.OpenPanel(avatarChoice));
		// Continue only closes the current panel.
		var continueGame = Button(mainMenu, "Continue", menus.CloseCurrent);
		continueGame.gameObject.AddComponent<SetPlayButton>();
		Button(mainMenu, "Options", () => menus.OpenPanel(options));
		Button(mainMenu, "Media", () => menus.OpenPanel(gallery));
		Button(mainMenu, "Credits", () => menus.OpenPanel(credits));
		var quit = Button(mainMenu, "Quit");
		// The QuitButton is added and wired here, then passed to SetMainMenuButtons below.
		quit.onClick.AddListener(quit.gameObject.AddComponent<QuitButton>().Quit);
		Set(mainMenu.GetComponent<SetMainMenuButtons>(), "buttons", new MainMenuButton[] { newGame.gameObject.AddComponent<NewGameButton>(),
			continueGame.gameObject.AddComponent<ContinueButton>(), quit.GetComponent<QuitButton>() });
		// The main menu panel is inactive, so includeInactive true is needed to reach its buttons.
		foreach (var button in mainMenu.GetComponentsInChildren<Button>(true))
			button.gameObject.AddComponent<UIMenuButton>();

		var choice = avatarChoice.GetComponent<ChooseAvatar>();
		Set(choice, "nextPanel", tutorial);
		Button(avatarChoice, "Female", () => choice.SetAvatar(true));
		Button(avatarChoice, "Male", () => choice.SetAvatar(false));
		// Yes and No both close the tutorial prompt; PlayTutorialButton is given the two buttons.
		Set(tutorial.GetComponent<PlayTutorialButton>(), "yesButton", Button(tutorial, "Yes", menus.CloseCurrent),
			"noButton", Button(tutorial, "No", menus.CloseCurrent));
		// These panels go back to the main menu, while the image panel goes back to whichever
		// panel was open before it.
		foreach (var panel in new[] { options, credits, gallery })
			Back(panel, mainMenu, false);
		Back(imagePanel, null, true);
		Label("Title", credits.transform, "Credits");

		// The gallery lists the media manager's items.
		var media = UnityEngine.Object.FindObjectOfType<MediaManager>();
		if (media != null)
		{
			// Passing false keeps the list's local layout under its new parent.
			media.transform.Find("Media List").SetParent(gallery.transform, false);
			media.imagePanel = imagePanel;
		}
		// ImagePanel takes its name and date labels as arrays of one label each.
		var names = new[] { Label("Name", imagePanel.transform) };
		Set(imagePanel.GetComponent<ImagePanel>(), "infoboxName", names, "infoboxDate", new[] { Label("Date", imagePanel.transform) },
			"infoboxDescription", Label("Description", imagePanel.transform), "screenTitle", Label("Title", imagePanel.transform),
			"displayedImage", Add<Image>("Image", imagePanel.transform), "pleaseWaitImage", Add<Image>("Please Wait", imagePanel.transform));

		var pauseGame = hud.GetComponent<PauseGame>();
		Set(pausePanel.GetComponent<GameHintBoxSetter>(), "keyboardHintBox", new GameObject[0], "joystickHintBox", new GameObject[0], "mobileHintBox", new GameObject[0]);
		Set(pauseGame, "pausePanel", pausePanel, "pauseButton", pause.GetComponent<PauseButton>(), "objective", Label("Objective", pausePanel.transform));
		Button(pausePanel, "Resume", pauseGame.UnPause);
		Button(pausePanel, "Restart", pauseGame.RestartLevel);
		Button(pausePanel, "Quit", pauseGame.QuitToMenu);
		pause.GetComponent<Button>().onClick.AddListener(pauseGame.Pause);

		BuildTally(tally);
		// The main menu is both the panel opened first and the one PanelManager treats as the main
		// menu.
		Set(menus, "initiallyOpen", mainMenu, "mainMenu", mainMenu, "creditsScreen", credits, "inventoryBox", inventory.GetComponent<InventoryBox>());
		menus.enabled = false;

		// Program reads messageBox, bigMessageBox and skipMessage by these field names, so they
		// must stay in step with it.
		Set(hud, "mainCanvas", canvas.GetComponent<Canvas>(), "inventoryBox", inventory.transform, "inventoryElements", slots,
			"messageBox", Label("Message", canvas), "bigMessageBox", Label("Big Message", canvas), "skipMessage", skip,
			"scoreBox", Label("Score", canvas), "countdownTimer", timer.GetComponent<CountdownTimer>(), "pauseButton", pause.GetComponent<PauseButton>(),
			"loadingScreen", loading, "levelTally", tally.GetComponent<LevelTally>(), "levelComplete", tally.GetComponent<LevelComplete>());
	}

	// The tally and, behind it, the building that grows a floor a level.
	static void BuildTally(Animator panel)
	{
		// The child names used here (Title, Score, Time Left/Calculation, Rivets/Bonus, Total
		// Label, Total, Stars, Quit) are the paths Program's Tally reads.
		var t = panel.transform;
		var tally = panel.GetComponent<LevelTally>();
		var timeGroup = Add<HorizontalLayoutGroup>("Time Left", t);
		var rivetGroup = Add<HorizontalLayoutGroup>("Rivets", t);
		Add<Image>("Icon", rivetGroup.transform);
		Label("Label", rivetGroup.transform);
		var stars = Add<StarDisplay>("Stars", t);
		// Off stars turn gray; Program counts only white stars as lit.
		Set(stars, "starOffColor", Color.gray, "stars", new[] { Add<Image>("Star 1", stars.transform), Add<Image>("Star 2", stars.transform), Add<Image>("Star 3", stars.transform) });
		var next = Button(panel, "Next Level", tally.NextLevel);
		Label("Text", next.transform);
		// Ten points for each second left and fifty for each rivet left are the bonus rates given
		// to LevelTally.
		Set(tally, "tallyTitle", Label("Title", t), "initialScore", Label("Score", t),
			"timeLeftGroup", timeGroup, "timeLeftCalculator", Label("Calculation", timeGroup.transform), "timeLeftScore", Label("Bonus", timeGroup.transform), "pointsPerSecondsLeft", 10,
			"rivetsGroup", rivetGroup, "rivetsCalculator", Label("Calculation", rivetGroup.transform), "rivetsScore", Label("Bonus", rivetGroup.transform), "pointsPerRivetsLeft", 50,
			"rivetString", new[] { "Rivets", "Bolts" }, "rivetSprites", new[] { Blank("Rivet"), Blank("Bolt") },
			"totalLabel", Label("Total Label", t), "totalScore", Label("Total", t), "totalLabelColor", Color.white, "highScoreColor", Color.yellow,
			"nextLevelButton", next, "restartLevelButton", Button(panel, "Restart", tally.RestartLevel), "quitButton", Button(panel, "Quit", tally.QuitToMenu),
			"stars", stars, "ticker", Add<AudioSource>("Ticker", t));
		tally.ticker.clip = Clip("Tick", 0.05f);
		tally.enabled = false;  // LevelComplete enables it once the panel is set up

		// One building per world, each with a ghost and three floors of one image step each.
		var buildings = new AnimatedBuilding[2];
		for (int w = 0; w < buildings.Length; w++)
		{
			buildings[w] = Add<AnimatedBuilding>("Building " + (w + 1), t);
			buildings[w].ghostVersion = UI(t, "Ghost " + (w + 1));
			var floors = buildings[w].transform;
			buildings[w].levels = Enumerable.Range(1, 3).Select(l => new AnimatedBuilding.Steps { steps = new[] { Add<Image>("Floor " + l, floors) } }).ToArray();
		}
		var crane = UI(t, "Crane", typeof(CanvasGroup), typeof(FadeCanvasGroup), typeof(ConstructionVisuals));
		// The crane's two stages are cast back to RectTransform, which UI gave them.
		Set(crane.GetComponent<ConstructionVisuals>(), "craneStages", new[] { UI(crane.transform, "Stage 1").transform, UI(crane.transform, "Stage 2").transform }
			.Cast<RectTransform>().ToArray(), "wiggleRoom", 0.5f, "minOffset", 0.2f);
		Set(panel.GetComponent<LevelComplete>(), "blueprint", Add<Animator>("Blueprint", t), "quickTallyTime", 0.5f, "buildTime", 0.2f, "worlds", buildings,
			"constructionTower", new[] { crane.GetComponent<ConstructionVisuals>() }, "fireworks", new[] { Add<ParticleSystem>("Fireworks", t) });
	}

	static void BuildAudio()
	{
		var jukebox = Go("Jukebox", null, typeof(AudioSource), typeof(Jukebox)).GetComponent<Jukebox>();
		// Two 30-second music clips.
		jukebox.defaultClips = new[] { Clip("Site Theme", 30f), Clip("Girder Shuffle", 30f) };
		// A pause between clips keeps it enabled, so its Start registers it.
		jukebox.pauseBetweenClips = 2f;
		Set(jukebox, "registerWithGameManager", true);
		var ambiance = Go("Menu Ambiance", null, typeof(AudioSource), typeof(Ambiance));
		ambiance.GetComponent<AudioSource>().clip = Clip("City Hum", 10f);
		ambiance.GetComponent<AudioSource>().loop = true;
		// The ambiance loops its 10-second clip.
		Set(ambiance.GetComponent<Ambiance>(), "registerWithGameManager", true, "followMainCamera", true);
	}

	static void BuildBackground()
	{
		var background = Add<GameBackground>("World1Background", null);
		// The skyline gets a parallax factor of 0.2.
		Set(Go("Skyline", background.transform, typeof(SpriteRenderer), typeof(ParralaxBackground)).GetComponent<ParralaxBackground>(), "parallaxFactor", 0.2f);
		Go("Background Camera", background.transform, typeof(Camera), typeof(BackgroundCamera)).transform.position = new Vector3(0f, 0f, -10f);
	}

	// A short stretch of site: ground, two rivets and the exit, shown in the intro's tour.
	static void BuildLevel()
	{
		var level = Add<World1Level1>("World1Level1", null);
		var root = Go("Level Root", level.transform).transform;
		level.spawnPoint = Go("Spawn Point", root).transform;
		var ground = Go("Ground", root, typeof(BoxCollider2D));
		ground.layer = GroundLayer;
		// Ground centred at y -1 with a 40 by 1 collider spans x -20 to 20, with its top at y
		// -0.5.
		ground.transform.position = new Vector3(0f, -1f);
		ground.GetComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
		for (int i = 1; i <= 2; i++)
		{
			var rivet = Go("Rivet " + i, root, typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(AudioSource), typeof(SetSprite), typeof(RivetCollectible));
			// For i = 1 and 2 the rivets sit at x 2 and x 3, each worth 100.
			rivet.transform.position = new Vector3(1f + i, 0f);
			rivet.GetComponent<AudioSource>().clip = Clip("Ping", 0.2f);
			rivet.GetComponent<RivetCollectible>().value = 100;
			Set(rivet.GetComponent<SetSprite>(), "sprites", new[] { Blank("Rivet"), Blank("Bolt") });
		}
		var exit = Go("Exit", root, typeof(BoxCollider2D), typeof(AudioSource), typeof(ExitTrigger));
		// The exit sits at x 8; oneShot is set on its trigger.
		exit.transform.position = new Vector3(8f, 0f);
		exit.GetComponent<ExitTrigger>().oneShot = true;

		level.maxTime = 60f;
		level.maxFreeRivets = 3;
		level.twoStarScore = 500;
		level.threeStarScore = 1000;
		level.initialCameraMaxXandY = new Vector2(20f, 5f);
		level.activateCameraFollowOnStart = true;
		// The intro tour looks only at the exit, after 1 second, for 1.5 seconds.
		Set(level, "objectsToLookAt", new[] { exit.transform }, "timeBeforeLookingAtFirstObject", 1f, "timeToLookAtEachObject", 1.5f);
	}

	// ---- Building blocks ----
	static GameObject Go(string name, Transform parent, params Type[] components)
	{
		// All listed components are added at creation.
		var go = new GameObject(name, components);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		// Every object made by Add also gets a RectTransform, so it can sit under the canvas.
		return Go(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
	}

	static GameObject UI(Transform parent, string name, params Type[] components)
	{
		return Go(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		var label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	// A closed panel: PanelManager opens it.
	static Animator Panel(Transform parent, string name, params Type[] components)
	{
		var panel = UI(parent, name, new[] { typeof(Animator) }.Concat(components).ToArray());
		panel.SetActive(false);
		return panel.GetComponent<Animator>();
	}

	// What the editor wires to onClick is added here.
	static Button Button(Component parent, string name, params UnityAction[] onClick)
	{
		// With no actions, the button is left unwired, as for the main menu's Quit, which is wired
		// afterward.
		var button = Add<Button>(name, parent.transform);
		foreach (var action in onClick)
			button.onClick.AddListener(action);
		return button;
	}

	static void Back(Animator panel, Animator to, bool useLastPanel)
	{
		// The panel must already carry a BackButton; a null target is passed for the image panel.
		var back = panel.GetComponent<BackButton>();
		Set(back, "panelToBackTo", to, "useLastPanel", useLastPanel);
		Button(panel, "Back", back.Back);
	}

	static Sprite Blank(string name)
	{
		// A 4 by 4 texture with a centred pivot, so Program's gallery prints an image width of 4.
		var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static AudioClip Clip(string name, float seconds)
	{
		// Mono at 44100 Hz: 0.2 seconds gives (int)(0.2 * 44100) = 8820 samples.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	// Serialized fields as the scene file holds them: name, value, name, value...
	static T Set<T>(T target, params object[] fields)
	{
		// Fields come in pairs: Set(x, "a", 1, "b", 2) calls Host.Set(x, "a", 1) and then
		// Host.Set(x, "b", 2).
		for (int i = 0; i < fields.Length; i += 2)
			Host.Set(target, (string)fields[i], fields[i + 1]);
		return target;
	}
}
