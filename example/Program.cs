/*
 * Runs a scripted session of the game through Host and prints what a player would see, returning 0
 * on success and 1 when an awaited screen does not appear in time. It points prefs at a folder
 * beside this source, registers the named scenes, loads the first scene and steps one frame. From
 * the main menu it takes one of two paths: a full play of one level (avatar choice, skipping the
 * intro, moving, collecting, building, reaching the exit, the tally) or a visit to the media
 * gallery. Every wait steps frames through Wait, which calls Watch, and Watch uses the static
 * last-seen fields so each panel or message prints once when it changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: opens the first scene, steps frames and plays a short session as a
/// player would, printing what the game shows. Exits 1 when an expected screen never comes.
/// </summary>
public static class Program
{
	/// <summary>
	/// What Watch saw on the previous check; these persist across all Wait calls, so a message
	/// still showing from an earlier wait is not printed again.
	/// </summary>
	static Animator lastPanel;
	static string lastBig, lastMessage;

	public static int Main()
	{
		// Prefs stay beside the example, so the next run remembers this one's progress.
		Host.DataPath = Path.Combine(Folder(), "prefs");
		// Creating a folder that already exists does nothing, so the first run and later runs both
		// get here.
		Directory.CreateDirectory(Host.DataPath);
		Scenes.Register();
		Host.Load(Scenes.BuildFirst);
		Host.Frame();

		var menus = PanelManager.instance;
		// The limits passed to Wait are game seconds stepped by Host.Until, not wall-clock time.
		if (!Wait("the main menu", () => menus.CurrentPanel == menus.mainMenu, 5f))
			return 1;
		Console.WriteLine("  buttons: " + string.Join(", ", Buttons(menus.mainMenu.transform)));

		// Progress kept in prefs from an earlier run decides the path, read only from whether the
		// New Game object is active.
		if (!menus.mainMenu.transform.Find("New Game").gameObject.activeSelf)
			return Gallery(menus);

		Click(menus.mainMenu.transform, "New Game");
		if (!Wait("the avatar choice", () => menus.CurrentPanel.name == "Choose Avatar", 1f))
			return 1;
		Click(menus.CurrentPanel.transform, "Female");
		if (!Wait("the tutorial prompt", () => menus.CurrentPanel.name == "Tutorial Prompt", 1f))
			return 1;
		Click(menus.CurrentPanel.transform, "No");

		// The intro tours the level; Jump skips it, and play starts when the controls unlock.
		var game = GameManager.instance;
		// Host.Get reads the HUD's skipMessage field by name, so it must match the field name set
		// in Scenes.BuildUI.
		if (!Wait("the skip hint", () => Host.Get<GameObject>(HUDManager.instance, "skipMessage").activeSelf, 10f))
			return 1;
		Console.WriteLine("  press Jump to skip the tour");
		// Jump is held for exactly one frame and then released, so the game sees a single press.
		Host.Button("Jump", true);
		Host.Frame();
		Host.Button("Jump", false);
		// Play is taken to have started once the avatar's user control component is enabled.
		if (!Wait("play", () => game.avatar.GetComponent<SpriteCharacter2DUserControl>().enabled, 10f))
			return 1;
		Hud();

		// A Wait with an empty label and a condition that is never true just lets half a second
		// pass with the axis held, and its false result is ignored.
		Host.Axis("Horizontal", 1f);
		Wait("", () => false, 0.5f);
		Host.Axis("Horizontal", 0f);
		var body = game.avatar.GetComponent<Rigidbody2D>();
		// A positive x scale is read as facing right.
		Console.WriteLine("  held Right: velocity x " + body.velocity.x + ", facing " + (game.avatar.transform.localScale.x > 0 ? "right" : "left"));

		var avatarCollider = game.avatar.GetComponent<BoxCollider2D>();
		var root = game.level.levelRoot.transform;
		// The rivets are not walked to: OnTriggerEnter2D is sent straight to each one with the
		// avatar's collider, as if it had touched them.
		foreach (var rivet in new[] { "Rivet 1", "Rivet 2" })
			root.Find(rivet).SendMessage("OnTriggerEnter2D", avatarCollider);
		Host.Frame();
		Console.WriteLine("  touched two rivets");
		Hud();

		Host.Button("Fire1", true);
		Host.Frame();
		Host.Button("Fire1", false);
		Host.Run(0.1f);
		// Copies made by Instantiate are named after their source plus "(Clone)", and
		// BuildPlatform puts built girders under the level root, so this counts the girders built.
		Console.WriteLine("  tapped Fire1: " + root.Cast<Transform>().Count(t => t.name == "Girder(Clone)") + " girder built");
		Hud();

		root.Find("Exit").SendMessage("OnTriggerEnter2D", avatarCollider);
		var tally = HUDManager.instance.levelTally;
		if (!Wait("the level tally", () => menus.CurrentPanel == tally.GetComponent<Animator>(), 8f))
			return 1;
		var quit = tally.transform.Find("Quit").GetComponent<Button>();
		// The Quit button becoming interactable is taken as the end of the tally's counting.
		if (!Wait("the end of the tally", () => quit.interactable, 15f))
			return 1;
		Wait("", () => false, 1.6f);  // the stars light one by one
		Tally(tally.transform);

		Click(tally.transform, "Quit");
		if (!Wait("the main menu", () => menus.CurrentPanel == menus.mainMenu, 2f))
			return 1;
		// Printed again because the menu's active buttons may differ after a level is finished.
		Console.WriteLine("  buttons: " + string.Join(", ", Buttons(menus.mainMenu.transform)));
		return 0;
	}

	// A returning player: New Game is gone, so look at the gallery and quit.
	static int Gallery(PanelManager menus)
	{
		Click(menus.mainMenu.transform, "Media");
		if (!Wait("the media gallery", () => menus.CurrentPanel.name == "Media", 1f))
			return 1;
		var items = MediaManager.instance.mediaItems;
		Console.WriteLine("  items: " + string.Join(", ", items.Select(i => i.transform.Find("Label").GetComponent<Text>().text + (i.transform.Find("New").GetComponent<Image>().enabled ? " (new)" : ""))));
		// Click finds a button by name under a transform, so the first item is looked up through
		// its parent.
		Click(items[0].transform.parent, items[0].name);
		if (!Wait("the image", () => menus.CurrentPanel.name == "Image", 1f))
			return 1;
		var image = menus.CurrentPanel.transform;
		Console.WriteLine("  " + Text(image, "Title") + ": " + Text(image, "Name") + ", " + Text(image, "Date") + ", " + Text(image, "Description")
			+ " (image " + image.Find("Image").GetComponent<Image>().sprite.rect.width + " px)");
		Click(image, "Back");
		// These waits' results are not checked; only the quit request decides the exit code.
		Wait("the media gallery", () => menus.CurrentPanel.name == "Media", 1f);
		Click(menus.CurrentPanel.transform, "Back");
		Wait("the main menu", () => menus.CurrentPanel == menus.mainMenu, 1f);
		Click(menus.mainMenu.transform, "Quit");
		Console.WriteLine("quit: " + Host.QuitRequested);
		return Host.QuitRequested ? 0 : 1;
	}

	// Steps frames until the condition holds, printing panels and HUD messages as they change.
	static bool Wait(string what, Func<bool> condition, float seconds)
	{
		// Watch runs before the condition on every check, so changes on the frame that satisfies
		// the condition are still printed.
		bool came = Host.Until(() => { Watch(); return condition(); }, seconds);
		// An empty label marks a plain time wait, whose false result is expected and not reported.
		if (!came && what != "")
			Console.WriteLine("never came: " + what);
		return came;
	}

	static void Watch()
	{
		var panel = PanelManager.instance.CurrentPanel;
		// lastPanel is still updated to null, so a panel that closes and reopens prints again.
		if (panel != lastPanel && panel != null)
			Console.WriteLine("[panel] " + panel.name);
		lastPanel = panel;
		lastBig = Show("[big message] ", Host.Get<Text>(HUDManager.instance, "bigMessageBox"), lastBig);
		lastMessage = Show("[message] ", Host.Get<Text>(HUDManager.instance, "messageBox"), lastMessage);
	}

	static string Show(string kind, Text box, string last)
	{
		// A disabled box counts as no text, so the same text hidden and shown again prints a
		// second time.
		string now = box.enabled ? box.text : null;
		if (now != last && now != null)
			Console.WriteLine(kind + now);
		return now;
	}

	static void Hud()
	{
		var hud = HUDManager.instance;
		// Prefixing "0" lets an empty count parse as 0, and Math.Max shows a single item as x1: ""
		// becomes "0", giving x1; "3" becomes "03", giving x3.
		var slots = hud.inventoryElements.Where(s => s.gameObject.activeSelf).Select(s => s.sprite.name + " x" + Math.Max(1, int.Parse("0" + s.GetComponentInChildren<Text>().text)));
		Console.WriteLine("  score " + (hud.scoreBox.enabled ? hud.scoreBox.text : "-") + ", timer " + hud.countdownTimer.GetComponent<Text>().text
			+ ", inventory [" + string.Join(", ", slots) + "]");
	}

	static void Tally(Transform tally)
	{
		Console.WriteLine("  " + Text(tally, "Title") + ": score " + Text(tally, "Score")
			+ ", time " + Text(tally, "Time Left/Calculation") + " = " + Text(tally, "Time Left/Bonus")
			+ ", " + Text(tally, "Rivets/Label") + " " + Text(tally, "Rivets/Calculation") + " = " + Text(tally, "Rivets/Bonus")
			+ ", " + Text(tally, "Total Label") + " " + Text(tally, "Total"));
		// A star counts as lit only if its colour is exactly white; BuildTally sets the off colour
		// to gray.
		var stars = tally.Find("Stars").GetComponentsInChildren<Image>().Count(s => s.color == Color.white);
		Console.WriteLine("  stars " + stars + "/3");
	}

	static string Text(Transform parent, string path) { return parent.Find(path).GetComponent<Text>().text; }

	static string[] Buttons(Transform panel)
	{
		// Only direct children of the panel are listed, and only active ones that carry a Button.
		return panel.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<Button>() != null).Select(t => t.name).ToArray();
	}

	// A left click on the named button.
	static void Click(Transform panel, string name)
	{
		Console.WriteLine("  click " + name);
		// A Button reacts only to a left click, and only when active and interactable; the frame
		// afterwards lets the click's effects run.
		panel.Find(name).GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
		Host.Frame();
	}

	/// <summary>
	/// CallerFilePath fills in this source file's compile-time path, so the prefs folder does not
	/// depend on the working directory.
	/// </summary>
	static string Folder([CallerFilePath] string source = "") { return Path.GetDirectoryName(source); }
}
