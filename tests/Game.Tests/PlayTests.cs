/*
 * Drives the game's play systems through scripted scenes and checks their results: movement,
 * camera, platforms, building, collectibles, hazards, enemies, rivet heaters and item requests.
 * Each test first calls Play, which builds a level, HUD, inventory box and avatar in one load step
 * and stores them in the shared fields. It then runs the test's own builder lambda, so extra
 * objects can use those fields. Tests then set input, step time through Host and send trigger or
 * collision messages directly. Templates sit under an inactive Prefabs object, so they stay out of
 * FindObjectsOfType searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Play in a level, with the avatar, HUD and inventory box the UI and level scenes give.</summary>
public class PlayTests : GameTest
{
	/// <summary>
	/// Layer index for everything the avatar can stand on or hit; as a mask it is 1 &lt;&lt; 8 =
	/// 256, used for the three ground, ceiling and wall masks, for Block and for the whirl's probe.
	/// </summary>
	const int Solid = 8;
	/// <summary>
	/// These fields are null until Play has run; each test calls Play first and every builder
	/// lambda reads them.
	/// </summary>
	GameManager gm; GameLevel level; Transform root, prefabs; CameraFollow cam; HUDManager hud;
	Image[] slots; Sprite[] icons;
	GameObject av; Inventory inv; SpriteCharacter2D ch; SpriteCharacter2DUserControl ctl; Rigidbody2D body;
	BoxCollider2D avCol, feet; Animator anim;

	/// <summary>
	/// All setup happens inside the Host.Load callback, and the optional build callback runs last
	/// there, so a test's extra objects can refer to av, anim, root or prefabs. One frame is then
	/// stepped before the test goes on.
	/// </summary>
	void Play(Action build = null)
	{
		Host.Load(() =>
		{
			gm = InPlay(out root);
			level = gm.level;
			// The spawn point and last checkpoint are the same transform at the origin, which is
			// why a restart puts the avatar back at Vector3.zero.
			gm.lastCheckpoint = level.spawnPoint = Make("Spawn", root).transform;
			prefabs = Make("Prefabs").transform;
			// Inactive, so templates built here never act on their own and FindObjectsOfType does
			// not count them; BuildWithAndWithoutRivets relies on that count.
			prefabs.gameObject.SetActive(false);
			var c = Make("Camera", null, typeof(Camera), typeof(CameraFollow));
			// The tag makes Camera.main return this camera, which the orientation and popup
			// assertions read.
			c.tag = "MainCamera";
			c.transform.position = new Vector3(0, 0, -10);
			gm.cameraFollow = cam = c.GetComponent<CameraFollow>();
			gm.background = Make<GameBackground>("Background");
			hud = Hud();
			hud.enabled = false; // its Start needs a pause button, which no test here uses
			hud.mainCanvas = Make<Canvas>("Canvas", hud.transform);
			var box = Make<PanelManager>("Panels").inventoryBox = Make<InventoryBox>("Inventory", hud.transform);
			// Five slots, each with a child Text holding its count; Drawn and the count checks
			// read them in this order.
			slots = N(5, i => Make<Image>("Slot", box.transform));
			foreach (var s in slots) Make<Text>("Count", s.transform);
			Host.Set(box, "imageSlots", slots);
			// Ten separate sprites, so Array.IndexOf in Drawn maps each slot's sprite back to one
			// icon index.
			Host.Set(box, "images", icons = N(10, i => Pic()));
			Make<RivetManager>("RivetManager").rivetHeaters = new List<SpewRivets>();

			av = gm.avatar = Make("Avatar", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Inventory), typeof(AvatarHealth),
				typeof(BuildPlatform), typeof(SpriteCharacter2D), typeof(SpriteCharacter2DUserControl));
			av.tag = "Player";
			Sound(av);
			// Probe points half a unit below and above the centre, and 0.3 to the front; facing
			// left flips the wall probe to x -0.3.
			Make("GroundCheck", av.transform).transform.localPosition = new Vector3(0, -0.5f);
			Make("CeilingCheck", av.transform).transform.localPosition = new Vector3(0, 0.5f);
			Make("WallCheck", av.transform).transform.localPosition = new Vector3(0.3f, 0);
			anim = Make("Sprite", av.transform, typeof(SpriteRenderer), typeof(Animator), typeof(SpriteSnap)).GetComponent<Animator>();
			Host.Set(Make("BuildPoint", av.transform, typeof(SpriteSnap), typeof(BuildPointPosition)).GetComponent<BuildPointPosition>(), "spriteAnimator", anim);
			feet = Make<BoxCollider2D>("Feet", av.transform);
			feet.tag = "Feet";
			inv = av.GetComponent<Inventory>();
			inv.miscItems = new List<MiscItemCollectible>();
			inv.hardhatSprite = Make<SpriteRenderer>("Hardhat", av.transform);
			ch = av.GetComponent<SpriteCharacter2D>();
			// The masks are private fields, so they are set by name; all three select only the
			// Solid layer.
			foreach (var mask in new[] { "m_WhatIsGround", "m_WhatIsCeiling", "m_WhatIsWall" }) Host.Set(ch, mask, (LayerMask)(1 << Solid));
			ctl = av.GetComponent<SpriteCharacter2DUserControl>();
			// Both hold times are 0.3 s, so a 0.05 s Press counts as a tap and a 0.4 s Press
			// counts as a hold; the build and removal tests depend on that split.
			ctl.highJumpDuration = 0.3f;
			Host.Set(ctl, "holdToRemoveThreshold", 0.3f);
			body = av.GetComponent<Rigidbody2D>();
			avCol = av.GetComponent<BoxCollider2D>();
			build?.Invoke();
		});
		Host.Frame();
	}

	/// <summary>
	/// A blank 4 by 4 sprite with its pivot at the corner; a new instance each call keeps icons
	/// distinguishable by reference.
	/// </summary>
	static Sprite Pic() { return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); }

	static AudioSource Sound(GameObject go)
	{
		var s = go.AddComponent<AudioSource>();
		// 44100 samples at 44100 Hz in one channel gives a one-second clip, long enough that
		// isPlaying stays true while a test checks it.
		s.clip = AudioClip.Create("clip", 44100, 1, 44100, false);
		return s;
	}

	/// <summary>
	/// A box one unit tall on the Solid layer, centred on (x, y); Block(0, -1, 20) spans x from -10
	/// to 10 with its top at y -0.5.
	/// </summary>
	static BoxCollider2D Block(float x, float y, float width = 1)
	{
		var b = Make<BoxCollider2D>("Block");
		b.gameObject.layer = Solid;
		b.size = new Vector2(width, 1);
		b.transform.position = new Vector3(x, y);
		return b;
	}

	/// <summary>
	/// Trigger and collision callbacks are sent straight to the component, so they fire no matter
	/// where the objects stand.
	/// </summary>
	static void Enter(Component target, Component other) { target.SendMessage("OnTriggerEnter2D", other); }
	static void Hit(Component target, Collider2D other) { target.SendMessage("OnCollisionEnter2D", new Collision2D(other)); }

	/// <summary>
	/// The button is held for the given seconds and then released, and a final frame lets the
	/// release be read before the caller asserts.
	/// </summary>
	static void Press(string button, float seconds)
	{
		Host.Button(button, true);
		Host.Run(seconds);
		Host.Button(button, false);
		Host.Frame();
	}

	static float X(Component c) { return c.transform.position.x; }

	[Fact]
	public void CameraFollowsZonesEdgesAndOrientation()
	{
		Camera backCam = null; Transform hills = null, hint = null; BoxCollider2D wall = null; CameraFollowTrigger zone = null;
		Host.ScreenSize(1280, 720, 320); // a phone
		Play(() =>
		{
			gm.backgroundCamera = Make("BackCamera", null, typeof(Camera), typeof(BackgroundCamera)).GetComponent<BackgroundCamera>();
			backCam = gm.backgroundCamera.GetComponent<Camera>();
			hills = Make<ParralaxBackground>("Hills", gm.background.transform).transform;
			hint = Make<AttachToCamera>("Hint").transform;
			wall = Make("Wall", null, typeof(BoxCollider2D), typeof(CameraEdgeWall)).GetComponent<BoxCollider2D>();
			zone = Make("Zone", null, typeof(BoxCollider2D), typeof(CameraFollowTrigger)).GetComponent<CameraFollowTrigger>();
			zone.activate = zone.revertOnExit = true;
			zone.newMaxXAndY = Vector2.one;
			Make<OrientationManager>("Orientation");
		});
		// The avatar starts at x 2 with a forward offset of 1 and no margin, so the camera settles
		// at 2 + 1 = 3 facing right and at 2 - 1 = 1 facing left.
		cam.maxXAndY = new Vector2(10, 10);
		cam.minXAndY = -cam.maxXAndY;
		cam.objectOffset = new Vector2(1, 0);
		cam.xMargin = 0;
		cam.objectToFollow = av.transform;
		av.transform.position = new Vector3(2, 0);
		Host.Run(3);
		Assert.Equal(3, X(cam), 2);
		cam.facingRight = false;
		Host.Run(3);
		Assert.Equal(1, X(cam), 2);
		// With a 0.66 margin, moving the avatar to 2.5 puts the target at 1.5, only 0.5 from the
		// camera at 1, so the camera stays put.
		cam.xMargin = 0.66f;
		av.transform.position = new Vector3(2.5f, 0);
		Host.Run(1);
		Assert.Equal(1, X(cam), 2);
		// At x 30 the target is far past maxXAndY.x, so the camera clamps at 10.
		av.transform.position = new Vector3(30, 0);
		Host.Run(3);
		Assert.Equal(10, X(cam), 2);
		Assert.Equal(-1, X(hills), 2);
		Assert.Same(cam.transform, hint.parent);
		// The wall height equals twice the default orthographic size of 5; its x is the view's
		// left edge at 16:9, 10 - 5 * 16 / 9 = 1.11, less half a unit, giving 0.61.
		Assert.Equal(10, wall.size.y, 3);
		Assert.Equal(10 - 5 * 16 / 9f - 0.5f, X(wall), 3);

		// Entering the zone swaps in its bounds and offset, and leaving it restores the values set
		// at the start of this test.
		Enter(zone, avCol);
		Assert.Equal(Vector2.one, cam.maxXAndY);
		Assert.Equal(new Vector2(0.5f, 0.35f), cam.objectOffset); // the zone's own
		zone.SendMessage("OnTriggerExit2D", avCol);
		Assert.Equal(new Vector2(10, 10), cam.maxXAndY);
		Assert.Equal(new Vector2(1, 0), cam.objectOffset);

		// After the turn to portrait, the camera, the background camera, the margin and the lower
		// x bound all take new values.
		Host.Orientation(ScreenOrientation.Portrait);
		Host.Run(0.6f);
		Assert.Equal(2.6f, Camera.main.orthographicSize, 3);
		Assert.Equal(2.6f, backCam.orthographicSize, 3);
		Assert.Equal(0.66f * 1.3f, cam.xMargin, 3);
		Assert.Equal(-2, cam.minXAndY.x, 3);
	}

	[Fact]
	public void MovingTheAvatar()
	{
		AudioSource feetAudio = null;
		var concrete = new PhysicsMaterial2D("Concrete");
		Play(() =>
		{
			// The floor carries the concrete material, which Footsteps matches to choose the
			// concrete clip on PlayStep.
			Block(0, -1, 20).sharedMaterial = concrete;
			// A one-unit block spanning x -1.3 to -0.3 at height 10; with the avatar at (0, 10)
			// facing left, the flipped wall probe at -0.3 touches its right edge for the hang
			// check.
			Block(-0.8f, 10);
			var steps = anim.gameObject.AddComponent<Footsteps>();
			Host.Set(steps, "feetAudioSource", feetAudio = Sound(anim.gameObject));
			Host.Set(steps, "concreteMaterial", concrete);
			Host.Set(steps, "concreteSound", new[] { AudioClip.Create("concrete", 100, 1, 100, false) });
		});
		Host.Run(0.1f);
		Assert.True(ch.grounded);
		anim.SendMessage("PlayStep");
		Assert.Equal("concrete", feetAudio.clip.name);
		Assert.True(feetAudio.isPlaying);

		// Full left input gives -10 and flips the avatar and camera; crouching then halves the
		// collider to 0.5 and cuts speed to 0.36 of that, -3.6.
		Host.Axis("Horizontal", -1);
		Host.Frame();
		Assert.Equal(-10, body.velocity.x);
		Assert.Equal(-1, av.transform.localScale.x);
		Assert.False(cam.facingRight);
		Host.Axis("Vertical", -1);
		Host.Frame();
		Assert.Equal(0.5f, avCol.size.y);
		Assert.Equal(-3.6f, body.velocity.x, 3);

		Host.Axis("Vertical", 0);
		Host.Axis("Horizontal", 0);
		Host.Button("Jump", true);
		Host.Run(0.1f);
		Assert.Equal(1, avCol.size.y);
		Assert.Equal(8, body.velocity.y, 3); // 400 over one 0.02 s step
		// While Jump is held the gravity scale is halved, and it returns to 1 after release.
		Assert.Equal(0.5f, body.gravityScale); // held jump
		Host.Button("Jump", false);
		Host.Run(0.1f);
		Assert.Equal(1, body.gravityScale);

		// The hang is checked with the spudwrench held, falling slowly beside the wall with left
		// input; hanging zeroes both gravity and velocity.
		inv.AddSpudwrench();
		av.transform.position = new Vector3(0, 10);
		body.velocity = new Vector2(0, -0.5f);
		Host.Axis("Horizontal", -1);
		Host.Run(0.1f);
		Assert.False(ch.grounded);
		Assert.True(anim.GetBool("Hang"));
		Assert.Equal(0, body.gravityScale);
		Assert.Equal(Vector2.zero, body.velocity);
	}

	/// <summary>
	/// A one-way girder with a child edge collider; the Platforms test watches that edge's trigger
	/// flag to see whether the girder is solid.
	/// </summary>
	OneWayPlatform Girder(Transform parent, float x, float y = 0)
	{
		var g = Make("Girder", parent, typeof(BoxCollider2D), typeof(OneWayPlatform));
		Make<EdgeCollider2D>("Edge", g.transform);
		g.transform.position = new Vector3(x, y);
		return g.GetComponent<OneWayPlatform>();
	}

	/// <summary>
	/// Builds a collectible with sprites, a trigger collider, sound and a bob whose linear curve
	/// runs 0 to 1 over 1 s with amplitude 1, so half a second in the item rises 0.5.
	/// </summary>
	static T Item<T>(Transform parent, int value = 0) where T : BaseCollectible
	{
		var go = Make(typeof(T).Name, parent, typeof(SpriteRenderer), typeof(SetSprite), typeof(CircleCollider2D), typeof(Bob), typeof(T));
		Sound(go);
		Host.Set(go.GetComponent<SetSprite>(), "sprites", new[] { Pic(), Pic() });
		var bob = go.GetComponent<Bob>();
		bob.bobAmplitude = bob.bobDuration = 1;
		bob.bobCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		var item = go.GetComponent<T>();
		item.value = value;
		return item;
	}

	/// <summary>
	/// itemNames, itemSprite and pointValue are parallel arrays indexed by ID, so Food(2) is the
	/// Pie worth 300 points, while its pickup value is 5.
	/// </summary>
	MiscItemCollectible Food(int id)
	{
		var f = Item<MiscItemCollectible>(root, 5);
		f.ID = id;
		f.itemNames = new[] { "Sandwich", "Apple", "Pie" };
		f.itemSprite = new[] { Pic(), Pic(), Pic() };
		f.pointValue = new[] { 100, 200, 300 };
		return f;
	}

	/// <summary>
	/// Icon indices of the active slots in slot order; a sprite not among icons would show as -1.
	/// </summary>
	int[] Drawn() { return slots.Where(s => s.gameObject.activeSelf).Select(s => Array.IndexOf(icons, s.sprite)).ToArray(); }

	[Fact]
	public void Platforms()
	{
		MovingPlatform lift = null; PlatformSwitch button = null; OneWayPlatform ledge = null; SpriteRenderer ledgeLook = null;
		Bounce pad = null; LevelScroller scroller = null; Transform section = null;
		Play(() =>
		{
			lift = Make("Lift", root, typeof(Animator), typeof(BoxCollider2D), typeof(MovingPlatform)).GetComponent<MovingPlatform>();
			lift.initialSpeed = 2;
			Host.Set(lift, "waypoints", new[] { Make("A", root).transform, Make("B", root).transform });
			Host.Set(lift, "platformSound", Sound(lift.gameObject));
			root.Find("B").position = new Vector3(4, 0);
			button = Make("Button", root, typeof(Animator), typeof(BoxCollider2D), typeof(PlatformSwitch)).GetComponent<PlatformSwitch>();
			button.platform = lift.GetComponent<Animator>();
			Host.Set(button, "sparks", new[] { Make<ParticleSystem>("Sparks", root) });
			ledge = Girder(root, 10, 3);
			var look = Make("Look", ledge.transform, typeof(SpriteRenderer), typeof(OneWayVisualCheck));
			Host.Set(look.GetComponent<OneWayVisualCheck>(), "oneWayPlatformScript", ledge);
			Host.Set(look.GetComponent<OneWayVisualCheck>(), "otherRenderers", new SpriteRenderer[0]);
			ledgeLook = look.GetComponent<SpriteRenderer>();
			pad = Make<Bounce>("Pad", root);
			pad.transform.position = new Vector3(0, -2);
			section = Make("Section", root).transform;
			scroller = Make("Scroller", Make("Piece", section).transform, typeof(BoxCollider2D), typeof(LevelScroller)).GetComponent<LevelScroller>();
			scroller.scrollAmplitude = 5;
		});
		// The lift stands still until the switch is pressed; feet entering it parent the avatar so
		// both ride together.
		Host.Run(1);
		Assert.Equal(0, X(lift));
		Enter(lift, feet);
		Assert.Same(lift.transform, av.transform.parent);
		Enter(button, avCol);
		// At speed 2 for 2 s the lift covers the 4 units to waypoint B, carrying the avatar to x 4
		// as well.
		Host.Run(2);
		Assert.Equal(4, X(lift), 2);
		Assert.Equal(4, X(av.transform), 2);
		lift.SendMessage("OnTriggerExit2D", feet);
		Assert.Null(av.transform.parent);
		// A second press stops the lift where it is.
		Enter(button, avCol);
		float stopped = X(lift);
		Host.Run(0.5f);
		Assert.Equal(stopped, X(lift));

		var edge = ledge.GetComponentInChildren<EdgeCollider2D>();
		// The ledge script stays disabled until its look becomes visible, and only then does the
		// edge toggle between solid and pass-through.
		Assert.False(ledge.enabled);
		Assert.False(edge.isTrigger);
		Host.Visible(ledgeLook, true);
		Host.Frame();
		Assert.True(edge.isTrigger); // from below
		// Half a unit above the ledge at y 3 the edge is solid; holding crouch there makes it
		// passable again.
		av.transform.position = new Vector3(10, 3.5f);
		Host.Frame();
		Assert.False(edge.isTrigger);
		Host.Axis("Vertical", -1);
		Host.Frame();
		Assert.True(edge.isTrigger); // dropping through
		Host.Axis("Vertical", 0);
		Host.Frame();
		Assert.True(ch.dropping); // for a moment after crouch is released
		Host.Run(0.3f);
		Assert.False(ch.dropping);
		// With makeSolidByDefault off, hiding the look leaves the edge passable.
		Host.Set(ledgeLook.GetComponent<OneWayVisualCheck>(), "makeSolidByDefault", false);
		Host.Visible(ledgeLook, false);
		Assert.True(edge.isTrigger);

		av.transform.position = Vector3.zero;
		body.velocity = Vector2.zero;
		// A bounce from the pad sets an upward speed of 6, and the scroller lifts its section by
		// scrollAmplitude, 5.
		Hit(pad, feet);
		Assert.Equal(6, body.velocity.y, 3);
		Enter(scroller, avCol);
		Assert.Equal(5, section.position.y);
		Assert.Null(av.transform.parent);
	}

	[Fact]
	public void BuildingGirders()
	{
		AudioSource sound = null;
		Play(() =>
		{
			var build = av.GetComponent<BuildPlatform>();
			Host.Set(build, "girderPrefab", Girder(prefabs, 0).gameObject);
			Host.Set(build, "buildSound", sound = Sound(av));
		});
		// With two rivets, a tap builds one girder at the avatar's spot for one rivet (2 to 1); a
		// hold removes it and refunds it (back to 2).
		inv.AddRivet(2);
		Press("Fire1", 0.05f);
		// Single succeeds because the template under the inactive Prefabs object is not found.
		var girder = Object.FindObjectsOfType<OneWayPlatform>().Single();
		Assert.True(girder.built);
		Assert.Same(root, girder.transform.parent);
		Assert.Equal(Vector3.zero, girder.transform.position);
		Assert.Equal(1, inv.rivets);
		Assert.True(sound.isPlaying);
		Press("Fire1", 0.4f);
		Assert.True(girder == null);
		Assert.Equal(2, inv.rivets);
	}

	[Fact]
	public void Collectibles()
	{
		RivetCollectible rivet = null; HardhatCollectible hat = null; BlueprintCollectible plan = null; MiscItemCollectible pie = null;
		Play(() =>
		{
			rivet = Item<RivetCollectible>(root, 10);
			hat = Item<HardhatCollectible>(root, 20);
			plan = Item<BlueprintCollectible>(root, 30);
			pie = Food(2);
			var bob = rivet.GetComponent<Bob>();
			bob.bobItem = bob.startBobFromValue = true;
		});
		Host.Visible(rivet.spriteRenderer, true);
		Host.Run(0.5f);
		Assert.Equal(0.5f, rivet.transform.position.y, 1);
		BaseCollectible[] items = { rivet, hat, plan, pie };
		// Score 65 is the pickup values 10 + 20 + 30 + 5; the Pie's point value of 300 is not
		// added here.
		foreach (var item in items) Enter(item, avCol);
		Assert.All(items, i => Assert.False(i.spriteRenderer.enabled || i.GetComponent<Collider2D>().enabled));
		Assert.All(items, i => Assert.True(i.audioSource.isPlaying));
		Assert.Equal(65, gm.score);
		Assert.Equal("65", hud.scoreBox.text);
		Assert.True(inv.hardhat && inv.hardhatSprite.enabled);
		Assert.Equal(new[] { 0, 3, 9 }, Drawn());
		Assert.Equal("Pie", pie.name);

		// The old manager is destroyed and a frame passes before the new one is made, so only the
		// new instance is live when Restart runs.
		Object.Destroy(RivetManager.instance.gameObject); // a scene loaded anew brings its own manager
		Host.Frame();
		var rivets = Make<RivetManager>("RivetManager");
		rivets.rivetHeaters = new List<SpewRivets>();
		level.maxFreeRivets = 3;
		// Restart shows and enables every item again, copies the level's maxFreeRivets of 3 to the
		// new manager, and empties the inventory and its slots.
		gm.Restart();
		Host.Frame();
		Assert.All(items, i => Assert.True(i.spriteRenderer.enabled && i.GetComponent<Collider2D>().enabled));
		Assert.Equal(3, rivets.maxFreeRivets);
		Assert.Empty(Drawn());
		Assert.Equal(0, inv.rivets + inv.blueprints + inv.miscItems.Count);
		Assert.False(inv.hardhat);
	}

	[Fact]
	public void HazardsDeathAndRespawn()
	{
		Hazard spikes = null, bird = null; DeathBox pit = null; Checkpoint flag = null;
		Play(() =>
		{
			spikes = Make<Hazard>("Spikes", root);
			spikes.hardhatProtects = spikes.glovesProtect = true;
			bird = Make<Hazard>("Bird", root);
			bird.transform.position = new Vector3(0, -1);
			bird.pointValue = 100;
			Host.Set(bird, "headJumpable", true);
			Host.Set(bird, "enemyPlaceholder", Make<AudioSource>("Poof", prefabs).gameObject);
			pit = Make("Pit", root, typeof(BoxCollider2D), typeof(DeathBox)).GetComponent<DeathBox>();
			Host.Set(pit, "killPlayer", true);
			flag = Make("Flag", root, typeof(BoxCollider2D), typeof(Checkpoint)).GetComponent<Checkpoint>();
			flag.transform.position = new Vector3(5, 0);
			Host.Set(av.GetComponent<AvatarHealth>(), "avatarPlaceholder", Make<BoxCollider2D>("Ghost", prefabs).gameObject);
		});
		// The spikes allow both hardhat and gloves: the hardhat is used up by one hit, while the
		// gloves keep the avatar alive without being removed.
		inv.AddHardhat();
		Enter(spikes, avCol);
		Assert.False(inv.hardhat);
		inv.AddGloves();
		Enter(spikes, avCol);
		Assert.True(av.activeSelf);
		// Falling at -2 with the feet onto a head-jumpable bird destroys it and scores its 100
		// points.
		body.velocity = new Vector2(0, -2);
		Enter(bird, feet);
		Host.Frame();
		Assert.True(bird == null);
		Assert.Equal(100, gm.score);
		// Touching the flag at x 5 makes it the checkpoint the next respawn uses.
		Enter(flag, avCol);

		inv.RemoveGloves();
		// Without protection the avatar is deactivated and a placeholder tagged AvatarPlaceholder
		// appears; that placeholder reaching the pit respawns the avatar at (5, 0) and counts one
		// respawn.
		Enter(spikes, avCol);
		Assert.False(av.activeSelf);
		var ghost = GameObject.FindWithTag("AvatarPlaceholder");
		Enter(pit, ghost.GetComponent<Collider2D>());
		Host.Frame();
		Assert.True(av.activeSelf && ghost == null);
		Assert.Equal(new Vector3(5, 0), av.transform.position);
		Assert.Equal(1, gm.numberOfRespawns);

		// With restartOnKill the same death path resets the score to 0, returns the avatar to the
		// spawn at the origin and turns control off until the intro ends.
		level.restartOnKill = true;
		Enter(pit, avCol);
		Enter(pit, GameObject.FindWithTag("AvatarPlaceholder").GetComponent<Collider2D>());
		Assert.Equal(0, gm.score);
		Assert.Equal(Vector3.zero, av.transform.position);
		Assert.False(ctl.enabled);
		Host.Run(0.5f);
		Assert.True(ctl.enabled); // after the level's intro
	}

	/// <summary>
	/// Enemy templates always get EnemyMove first, with an empty patrol list, and live under the
	/// inactive Prefabs object.
	/// </summary>
	GameObject Enemy(string name, params Type[] types)
	{
		var e = Make(name, prefabs, new[] { typeof(EnemyMove) }.Concat(types).ToArray());
		e.GetComponent<EnemyMove>().patrolPoints = new Transform[0];
		return e;
	}

	EnemySpawner Spawner(GameObject enemy, float rate, int count, bool atOnce = true)
	{
		var s = Make<EnemySpawner>("Spawner", root);
		s.enemyPrefab = enemy;
		// Fill sets private fields from name and value pairs; atOnce false means the first enemy
		// waits one spawnRate.
		Fill(s, "spawnOnActivate", atOnce, "spawnRate", rate, "numberToSpawn", count, "patrolPoints", new Transform[0]);
		return s;
	}

	[Fact]
	public void Enemies()
	{
		EnemySpawner crabs = null, birds = null, whirls = null; Transform[] posts = null; FacePlayer gull = null; EnemyList list = null;
		Play(() =>
		{
			// Two crabs at one a second patrol between posts at x 0 and 4; after 3 s the first is
			// past x 2.
			crabs = Spawner(Enemy("Crab", typeof(BoxCollider2D)), 1, 2);
			posts = new[] { Make<BoxCollider2D>("P0", root).transform, Make<BoxCollider2D>("P1", root).transform };
			posts[1].position = new Vector3(4, 0);
			Host.Set(crabs, "patrolPoints", posts);
			crabs.movementVector = Vector2.right;

			var egg = Make("Egg", prefabs, typeof(Rigidbody2D), typeof(Animator), typeof(BreakingEgg));
			Sound(egg);
			var bird = Enemy("Bird", typeof(Animator), typeof(BirdSwoop));
			Host.Set(bird.GetComponent<BirdSwoop>(), "eggPrefab", egg);
			birds = Spawner(bird, 0, 1);
			var grumpy = birds.gameObject.AddComponent<SetGrumpyBirdParameters>();
			Host.Set(grumpy, "swoopType", BirdSwoop.SwoopType.Timed);
			Host.Set(grumpy, "eggDropChance", 1f);

			gull = Make<FacePlayer>("Gull", root);
			gull.transform.position = new Vector3(2, 0);
			Host.Set(gull, "distanceThreshold", 5f);

			var whirl = Enemy("Whirl", typeof(WhirlnadoSplit), typeof(Hazard));
			Make("Look", whirl.transform, typeof(SpriteRenderer), typeof(SpriteShake));
			whirl.GetComponent<Hazard>().pointValue = 10;
			var split = whirl.GetComponent<WhirlnadoSplit>();
			Fill(split, "layerMask", (LayerMask)(1 << Solid), "shakeIncreaseRate", 100f, "removeGirdersOnDestroy", true, "rivetPrefab", Item<RivetCollectible>(prefabs).gameObject);
			whirl.GetComponent<CircleCollider2D>().offset = new Vector2(0, 0.5f); // the probe goes round the collider's centre
			whirls = Spawner(whirl, 0, 1);
			whirls.transform.position = new Vector3(20, -0.5f);
			Host.Set(whirls, "enemySize", 2);
			list = Make("List", root, typeof(BoxCollider2D), typeof(ExitTrigger), typeof(EnemyList)).GetComponent<EnemyList>();
			list.enemies = new List<EnemyBehaviour>();
			Host.Set(whirls, "enemyList", list);
			Block(20, 0, 4);
			var built = Girder(root, 20);
			built.built = true;
			built.gameObject.layer = Solid;
		});
		Assert.True(ctl.enabled); // no enemy yet: the list waits for its spawners
		level.BroadcastMessage("ActivateSpawners");
		Host.Run(3);
		var crab = crabs.GetComponentsInChildren<EnemyMove>();
		Assert.Equal(2, crab.Length);
		Assert.True(X(crab[0]) > 2);
		// The crab moving right shows localScale.x -1, and touching the far post reverses its
		// movement and its scale.
		Assert.Equal(-1, crab[0].transform.localScale.x);
		Enter(crab[0], posts[1].GetComponent<Collider2D>());
		Assert.True(crab[0].movementVector.x < 0);
		Assert.Equal(1, crab[0].transform.localScale.x);
		// The gull is 2 units from the avatar, within its 5-unit threshold, so it turns to face
		// it.
		Assert.Equal(-1, gull.transform.localScale.x);

		var swoop = birds.GetComponentInChildren<BirdSwoop>();
		Assert.Equal("Swoop", swoop.GetComponent<Animator>().lastTrigger);
		// Even with a drop chance of 1, two DropEgg messages leave only one egg.
		swoop.SendMessage("DropEgg");
		swoop.SendMessage("DropEgg");
		var egg = Object.FindObjectOfType<BreakingEgg>();
		Assert.Single(Object.FindObjectsOfType<BreakingEgg>());
		// An egg hitting the avatar turns kinematic and plays Break, and its Kill message destroys
		// it.
		Hit(egg, avCol);
		Assert.True(egg.GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal("Break", egg.GetComponent<Animator>().lastTrigger);
		egg.SendMessage("Kill");
		Host.Frame();
		Assert.True(egg == null);

		Assert.Equal(40, gm.score); // a size 2 whirl split in two of size 1, each split too
		// Splitting also removed the built girder standing at the whirl's spot, and the emptied
		// list ends the level.
		Assert.Empty(list.enemies);
		Assert.DoesNotContain(Object.FindObjectsOfType<OneWayPlatform>(), p => p.built);
		Assert.False(ctl.enabled); // the empty list exits

		// LevelReset removes every crab the spawner made.
		level.BroadcastMessage("LevelReset");
		Host.Frame();
		Assert.Empty(crabs.GetComponentsInChildren<EnemyMove>());
	}

	/// <summary>
	/// A heater whose rivets can be collected and never drop away, using a rivet template from the
	/// inactive Prefabs object.
	/// </summary>
	SpewRivets Heater()
	{
		var h = Make("Heater", root, typeof(SpewRivets));
		Sound(h);
		var spew = h.GetComponent<SpewRivets>();
		Fill(spew, "rivetPrefab", Item<RivetCollectible>(prefabs).gameObject, "rivetsCanBeCollected", true, "rivetDropOffProbability", 0f);
		return spew;
	}

	static HotRivet[] Hot() { return Object.FindObjectsOfType<HotRivet>(); }

	[Fact]
	public void RivetHeaters()
	{
		BoxCollider2D floor = null;
		Play(() => { Heater(); floor = Block(0, -3); });
		// The heater starts on StartPlay and throws three rivets within 1.25 s.
		level.maxFreeRivets = 5;
		gm.StartPlay();
		Host.Run(1.25f);
		var hot = Hot();
		Assert.Equal(3, hot.Length); // two a second
		var first = hot[0].GetComponent<RivetCollectible>();
		// A hot rivet cannot be picked up; it becomes a free rivet only after landing on the
		// floor.
		Enter(first, avCol);
		Assert.Equal(0, inv.rivets); // too hot to hold
		Hit(hot[0], floor);
		Assert.True(first.freeRivet);
		// After LevelStop the landed rivet flashes, then cools; 5 s after the stop its HotRivet
		// and Rigidbody2D are gone and it bobs as a trigger pickup.
		level.LevelStop();
		Host.Run(2.5f);
		float flash = first.spriteRenderer.material.GetFloat("_FlashAmount");
		Assert.InRange(flash, 0.1f, 0.74f);
		Host.Run(2.5f);
		Assert.True(hot[0] == null && first.GetComponent<Rigidbody2D>() == null);
		Assert.True(first.GetComponent<Collider2D>().isTrigger && first.GetComponent<Bob>().bobItem);
		Enter(first, avCol);
		Assert.Equal(1, inv.rivets);

		level.BroadcastMessage("ActivateSpawners");
		Host.Run(0.1f);
		// With gloves on, a hot rivet caught by the feet goes straight into the inventory, raising
		// the count from 1 to 2.
		inv.AddGloves();
		var caught = Hot().Last();
		Hit(caught, feet);
		Host.Frame();
		Assert.True(caught == null);
		Assert.Equal(2, inv.rivets);
	}

	/// <summary>
	/// Adds a dialog bubble with a child named Bubble holding Icon, Amount and Check, which Part
	/// later finds by path.
	/// </summary>
	DialogBubble Bubble(GameObject go)
	{
		var b = go.AddComponent<DialogBubble>();
		var shown = Make("Bubble", go.transform);
		Host.Set(b, "bubble", shown);
		b.icons = icons;
		Fill(b, "iconRenderer", Make<SpriteRenderer>("Icon", shown.transform), "amountLabel", Make<Text>("Amount", shown.transform), "checkMark", Make<SpriteRenderer>("Check", shown.transform));
		Sound(go);
		return b;
	}

	/// <summary>
	/// Requests come as flat pairs: even positions are item indices and odd ones amounts, so
	/// Gate(0, 2, 3, 1) gives indices {0, 3} and amounts {2, 1}; with an odd count the last index
	/// has no amount.
	/// </summary>
	Gatekeeper Gate(params int[] requests)
	{
		var g = Make("Gate", root, typeof(BoxCollider2D), typeof(Gatekeeper));
		Bubble(g);
		var gate = g.GetComponent<Gatekeeper>();
		Fill(gate, "requestedItemIndex", requests.Where((r, i) => i % 2 == 0).ToArray(), "requestedItemAmount", requests.Where((r, i) => i % 2 == 1).ToArray(),
			"messageToDisplay", "", "avatarLayer", (LayerMask)1);
		return gate;
	}

	static T Part<T>(Component bubble, string name) { return bubble.transform.Find("Bubble/" + name).GetComponent<T>(); }

	[Fact]
	public void Requests()
	{
		Gatekeeper gate = null; OtherWorker worker = null; MovingPlatform lift = null; MiscItemCollectible sandwich = null; Animator tally = null, hook = null;
		Play(() =>
		{
			gate = Gate(0, 2, 3, 1); // two rivets, then the clipboard
			worker = Make("Worker", root, typeof(BoxCollider2D), typeof(OtherWorker)).GetComponent<OtherWorker>();
			worker.transform.position = new Vector3(2, 1); // off the screen's centre, where its popup goes
			Bubble(worker.gameObject);
			Host.Set(worker, "requireItem", 1);
			Host.Set(worker, "timeBonus", 10);
			lift = Make("Lift", root, typeof(Animator), typeof(MovingPlatform)).GetComponent<MovingPlatform>();
			Host.Set(lift, "waypoints", new[] { Make("A", root).transform, Make("B", root).transform });
			Host.Set(lift, "platformSound", Sound(lift.gameObject));
			root.Find("B").position = new Vector3(4, 0);
			worker.platformSwitch = Make("Switch", root, typeof(Animator), typeof(BoxCollider2D), typeof(PlatformSwitch)).GetComponent<PlatformSwitch>();
			worker.platformSwitch.platform = lift.GetComponent<Animator>();
			Host.Set(worker.platformSwitch, "sparks", new ParticleSystem[0]);
			var bonus = Make("Bonus", prefabs, typeof(RectTransform), typeof(FollowGameObject));
			Make<Text>("Text", bonus.transform);
			Host.Set(hud, "timeBonusFeedback", bonus);
			sandwich = Food(0);
			Make<EventSystem>("EventSystem");
			tally = Make("Tally", null, typeof(Animator), typeof(LevelTally)).GetComponent<Animator>();
			tally.gameObject.SetActive(false);
			tally.GetComponent<LevelTally>().enabled = false; // its tally is tested with the level's completion
			Host.Set(tally.GetComponent<LevelTally>(), "rivetsGroup", Make<HorizontalLayoutGroup>("Rivets", tally.transform));
			hud.levelTally = tally.GetComponent<LevelTally>();
			hook = Make("Hook", Make("Crane", root).transform, typeof(Animator), typeof(SpriteRenderer), typeof(CraneHookExit)).GetComponent<Animator>();
			Host.Set(gate, "useCraneHookExit", true);
			Host.Set(gate, "craneHookExit", hook.GetComponent<CraneHookExit>());
		});
		// The timer starts at 60; the worker's 10-second bonus and 2.5 s of waiting give a final
		// time of 60 + 10 - 2.5 = 67.5.
		hud.StartTimer(60);
		Enter(sandwich, avCol);
		// The worker takes the sandwich, shows its check mark and presses its switch, which starts
		// the lift on the next frame.
		Enter(worker, avCol);
		Assert.Empty(inv.miscItems);
		Assert.True(Part<SpriteRenderer>(worker, "Check").enabled);
		Host.Frame();
		Assert.NotEqual(0, X(lift)); // the worker's switch started it
		Assert.Equal("+10s", hud.mainCanvas.GetComponentInChildren<Text>().text);
		var popup = (RectTransform)hud.mainCanvas.GetComponentInChildren<FollowGameObject>().transform;
		// The popup's anchored position is the worker's screen point measured from the screen
		// centre.
		Assert.Equal((Vector2)Camera.main.WorldToScreenPoint(worker.transform.position) - new Vector2(Screen.width, Screen.height) * 0.5f, popup.anchoredPosition);

		inv.AddRivet(2);
		// Two rivets meet the first request; 2.5 s later the check clears and the icon moves on to
		// the clipboard.
		Enter(gate, avCol);
		Assert.Equal(0, inv.rivets);
		Assert.True(Part<SpriteRenderer>(gate, "Check").enabled);
		Host.Run(2.5f);
		Assert.False(Part<SpriteRenderer>(gate, "Check").enabled);
		Assert.Same(icons[3], Part<SpriteRenderer>(gate, "Icon").sprite);
		inv.AddClipboard();
		// Delivering the clipboard, the last request, takes control away and calls the crane hook.
		Enter(gate, avCol);
		Assert.False(inv.clipboard || ctl.enabled);
		Assert.Equal(70 - 2.5f, hud.countdownTimer.finalTime, 1);
		Host.Run(3);
		Assert.True(hook.GetBool("Enter") && hook.GetComponent<SpriteRenderer>().enabled);
		// Playing the idle states by hand moves the hook through its arrival and departure without
		// waiting for clip lengths.
		hook.Play("Idle"); // the crane has come in
		Host.Run(0.7f);
		Assert.Same(hook.transform, av.transform.parent);
		Assert.True(body.isKinematic && hook.GetBool("Exit"));
		hook.Play("Idle Above");
		Host.Frame();
		Assert.Same(tally, PanelManager.instance.CurrentPanel);
	}

	[Fact]
	public void JumpGraceAndCrouch()
	{
		BoxCollider2D floor = null, roof = null;
		// The roof starts disabled so the avatar can crouch, then is enabled over its head.
		Play(() => { floor = Block(0, -1); roof = Block(0, 1); roof.enabled = false; });
		Host.Axis("Vertical", -1);
		Host.Run(0.1f);
		roof.enabled = true;
		Host.Axis("Vertical", 0);
		Host.Frame();
		Assert.True(ch.crouching); // kept down by the roof
		Press("Jump", 0.02f);
		// A jump under the roof is scaled by 0.66, so 8 becomes 5.28.
		Assert.Equal(8 * 0.66f, body.velocity.y, 3);
		roof.enabled = false;
		Host.Frame();
		Press("Jump", 0.02f);
		Assert.Equal(8 * 0.66f + 4, body.velocity.y, 3); // already rising fast: half the force
		// The floor is taken away under a falling avatar; a jump 0.05 s later still counts, but
		// one after a further 0.2 s does nothing.
		body.velocity = new Vector2(0, -3);
		floor.enabled = false;
		Host.Run(0.05f);
		Press("Jump", 0.02f);
		Assert.Equal(8, body.velocity.y, 3); // in the grace the fall is cancelled
		body.velocity = Vector2.zero;
		Host.Run(0.2f);
		Press("Jump", 0.02f);
		Assert.Equal(0, body.velocity.y);
	}

	[Fact]
	public void InventoryClampsAndSlotOrder()
	{
		RivetCollectible rivet = null; MiscItemCollectible[] food = null;
		Play(() => { rivet = Item<RivetCollectible>(root); food = new[] { Food(2), Food(0), Food(2) }; });
		// AddRivet(9) clamps to maxRivets 5, and a full inventory leaves a rivet pickup lying.
		inv.maxRivets = 5;
		inv.AddRivet(9);
		Assert.Equal(5, inv.rivets);
		Enter(rivet, avCol);
		Assert.True(rivet.spriteRenderer.enabled); // full: left lying
		// GiveRivets hands over at most what is held: 8 asked, 5 given; the following removals at
		// zero leave counts at zero.
		Assert.Equal(5, inv.GiveRivets(8));
		inv.AddRivet(-3);
		inv.RemoveBlueprint();
		Assert.Equal(0, inv.rivets + inv.blueprints);
		Assert.Empty(Drawn());

		// Two Pies share one slot with the count 2, as do the two blueprints; the Apple, the
		// spudwrench and the rivet add one slot each.
		foreach (var f in food) Enter(f, avCol);
		inv.AddSpudwrench();
		inv.AddBlueprint();
		inv.AddBlueprint();
		inv.AddRivet();
		Assert.Equal(new[] { 0, 2, 3, 7, 9 }, Drawn());
		Assert.Equal(new[] { "", "", "2", "", "2" }, slots.Select(s => s.GetComponentInChildren<Text>().text));
		// Removing both Pies returns 2 and adds 2 * 300 to the 15 from three pickups worth 5,
		// giving 615.
		Assert.Equal(2, inv.RemoveMiscItem(2, 0, true));
		Assert.Equal(615, gm.score);
		RivetManager.instance.bolts = true;
		inv.RemoveBlueprint();
		Assert.Equal(new[] { 1, 2, 3, 7 }, Drawn());
	}

	[Fact]
	public void HazardProtection()
	{
		Hazard rock = null, crab = null;
		Play(() =>
		{
			rock = Make<Hazard>("Rock", root);
			crab = Make<Hazard>("Crab", root);
			crab.transform.position = new Vector3(0, -1);
			Host.Set(crab, "headJumpable", true);
		});
		inv.AddHardhat();
		inv.AddGloves();
		// While the avatar is kinematic, and while the game is invincible, touching the rock costs
		// no respawn.
		body.isKinematic = true;
		Enter(rock, avCol);
		body.isKinematic = false;
		gm.invincible = true;
		Enter(rock, feet);
		Assert.Equal(0, gm.numberOfRespawns);
		gm.invincible = false;
		Enter(rock, avCol); // hardhat and gloves count only where the hazard says so
		Assert.Equal(1, gm.numberOfRespawns);
		Assert.True(inv.hardhat);
		// Moving up at 2 onto a head-jumpable hazard kills the avatar and leaves the crab in
		// place.
		body.velocity = new Vector2(0, 2);
		Enter(crab, feet); // rising onto it is no stomp
		Assert.Equal(2, gm.numberOfRespawns);
		Assert.True(crab != null);
	}

	[Fact]
	public void SpawnerCounts()
	{
		EnemySpawner timed = null, gated = null; TriggerSpawner zone = null; DeactivateSpawner stop = null;
		Play(() =>
		{
			var crab = Enemy("Crab");
			// Timed spawns one every 0.5 s with no count limit and not at activation: none by 0.4
			// s, two by 1.1 s (at 0.5 and 1.0).
			timed = Spawner(crab, 0.5f, 0, false);
			gated = Spawner(crab, 0.1f, 1);
			zone = Make("Zone", root, typeof(BoxCollider2D), typeof(TriggerSpawner)).GetComponent<TriggerSpawner>();
			zone.spawners = new List<EnemySpawner>();
			Host.Set(zone, "numberToSpawn", 3);
			// Gated waits for its trigger box, and the trigger's numberToSpawn of 3 replaces its
			// own count of 1.
			gated.triggerBox = zone.GetComponent<Collider2D>();
			stop = Make("Stop", root, typeof(BoxCollider2D), typeof(DeactivateSpawner)).GetComponent<DeactivateSpawner>();
			stop.spawners = new List<EnemySpawner> { timed };
		});
		level.BroadcastMessage("ActivateSpawners");
		Host.Run(0.4f);
		Assert.Equal(0, timed.transform.childCount + gated.transform.childCount);
		Host.Run(0.7f);
		Assert.Equal(2, timed.transform.childCount); // one a spawnRate, no limit
		Enter(zone, avCol);
		Host.Run(1);
		Assert.Equal(3, gated.transform.childCount); // the trigger's count
		// Once the stop zone is entered, the timed spawner adds no more children.
		Enter(stop, avCol);
		int spawned = timed.transform.childCount;
		Host.Run(1);
		Assert.Equal(spawned, timed.transform.childCount);
	}

	[Fact]
	public void GatekeeperPartialDeliveries()
	{
		Gatekeeper gate = null;
		// Requests are 5 rivets, then 2 blueprints, then item 2 with no amount.
		Play(() => gate = Gate(0, 5, 1, 2, 2)); // rivets, blueprints, then a sandwich with its amount left out
		inv.AddRivet(3);
		// Giving 3 of 5 rivets leaves 2 owed and no check mark; the next 4 rivets cover those 2
		// and leave 2 held.
		Enter(gate, avCol);
		Assert.Equal("2", Part<Text>(gate, "Amount").text);
		Assert.False(Part<SpriteRenderer>(gate, "Check").enabled);
		inv.AddRivet(4);
		inv.AddBlueprint();
		Enter(gate, avCol);
		Assert.Equal(2, inv.rivets);
		// The one blueprint held passes to the blueprint request once it becomes current, 2.5 s
		// later.
		Host.Run(2.5f);
		Assert.Equal(0, inv.blueprints); // carried on to the next request
		Assert.Equal("", Part<Text>(gate, "Amount").text);
		inv.AddBlueprint();
		Enter(gate, avCol);
		Host.Run(2.5f);
		// The sandwich request is still open, so the icon shows index 2 and control stays on.
		Assert.Same(icons[2], Part<SpriteRenderer>(gate, "Icon").sprite);
		Assert.True(ctl.enabled);
	}

	[Fact]
	public void FreeRivetLimit()
	{
		BoxCollider2D floor = null;
		Play(() => { Heater(); floor = Block(0, -3); });
		// With a limit of one free rivet, the second rivet cannot be collected and falls through
		// the floor instead of resting.
		level.maxFreeRivets = 1;
		gm.StartPlay();
		Host.Run(0.1f);
		var first = Hot().Single();
		Assert.True(first.canCollect);
		Hit(first, floor);
		Host.Run(0.5f);
		var second = Hot().Last();
		Assert.False(second.canCollect);
		Hit(second, floor);
		Assert.True(second.GetComponent<Collider2D>().isTrigger); // falls through
		Assert.False(second.GetComponent<RivetCollectible>().freeRivet);
		inv.AddGloves();
		// Catching the first rivet frees the place, so the next rivet thrown can be collected
		// again.
		Hit(first, avCol);
		Host.Run(0.5f);
		Assert.True(first == null);
		Assert.True(Hot().Last().canCollect); // the pickup freed a place
	}

	[Fact]
	public void BuildWithAndWithoutRivets()
	{
		OneWayPlatform fixedOne = null, loose = null;
		Play(() =>
		{
			Host.Set(av.GetComponent<BuildPlatform>(), "girderPrefab", Girder(prefabs, 0).gameObject);
			fixedOne = Girder(root, 3);
			loose = Girder(root, 6);
			loose.removable = true;
		});
		// With no rivets a tap builds nothing; the count of 2 is the two girders under root, since
		// the template is inactive.
		Press("Fire1", 0.05f);
		Assert.Equal(2, Object.FindObjectsOfType<OneWayPlatform>().Length); // no rivet, no girder
		inv.AddRivet(1);
		// At x 3 a girder already stands, so a tap builds nothing, and a hold does not remove it
		// because it is not removable.
		av.transform.position = new Vector3(3, 0);
		Press("Fire1", 0.05f); // a platform stands there
		Press("Fire1", 0.4f); // and it is fixed
		Assert.Equal(1, inv.rivets);
		Assert.True(fixedOne.GetComponent<Collider2D>().enabled);
		// The removable girder is only hidden by a hold and refunds a rivet; a tap then spends
		// one, and LevelReset shows the hidden girder again and leaves no built one.
		av.transform.position = new Vector3(6, 0);
		Press("Fire1", 0.4f);
		Assert.Equal(2, inv.rivets);
		Assert.False(loose.GetComponent<Collider2D>().enabled); // hidden only
		Press("Fire1", 0.05f);
		Assert.Equal(1, inv.rivets);
		level.BroadcastMessage("LevelReset");
		Host.Frame();
		Assert.True(loose.GetComponent<Collider2D>().enabled);
		Assert.DoesNotContain(Object.FindObjectsOfType<OneWayPlatform>(), p => p.built);
	}
}
