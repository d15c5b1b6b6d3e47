using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine and a fresh game, as a new run of the program would.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		// The game's singletons keep their instance in statics, as a new process would not.
		foreach (var type in typeof(GameManager).Assembly.GetTypes())
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
					f.SetValue(null, null);
	}

	/// <summary>An object with these components, under parent; filled by the caller inside Host.Load.</summary>
	protected static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	protected static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	protected static T[] N<T>(int n, Func<int, T> make) { return Enumerable.Range(0, n).Select(make).ToArray(); }

	// Serialized fields as a scene holds them: name, value, name, value...
	protected static void Fill(object target, params object[] fields)
	{
		for (int f = 0; f < fields.Length; f += 2)
			Host.Set(target, (string)fields[f], fields[f + 1]);
	}

	// Fills a component's unset fields as a scene would: "" for strings, a child for objects, what part makes for the
	// other types (null: none), else empty arrays.
	protected static T Wire<T>(T c, Func<Type, string, Transform, object> part) where T : Component
	{
		for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var type = f.FieldType;
				if (f.GetValue(c) != null) continue;
				var value = type == typeof(string) ? "" : type == typeof(GameObject) ? Make(f.Name, c.transform) : part(type, f.Name, c.transform);
				if (value == null && type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
				if (value != null) f.SetValue(c, value);
			}
		return c;
	}

	// A closed panel: PanelManager opens it.
	protected static Animator Panel(string name, Transform parent = null, params Type[] components)
	{
		var go = Make(name, parent, components);
		go.SetActive(false);
		return go.AddComponent<Animator>();
	}

	protected static CountdownTimer Timer(Transform parent)
	{
		return Make("Timer", parent, typeof(Text), typeof(CanvasGroup), typeof(Animator), typeof(CountdownTimer)).GetComponent<CountdownTimer>();
	}

	// A HUD with what it shows and hides: the messages, loading screen, score, inventory box and timer.
	protected static HUDManager Hud()
	{
		var hud = Make<HUDManager>("HUD");
		var t = hud.transform;
		Fill(hud, "messageBox", Make<Text>("Message", t), "bigMessageBox", Make<Text>("Big", t), "loadingScreen", Make("Loading", t),
			"scoreBox", Make<Text>("Score", t), "inventoryBox", Make("Box", t, typeof(RectTransform)).transform, "countdownTimer", Timer(t));
		return hud;
	}

	// A game booted already (its manager does not boot again) and on a level; the test's objects stand for the UI scene.
	protected static GameManager InPlay(out Transform root)
	{
		Host.Scene("UI", () => { });
		var game = Make<GameManager>("GameManager");
		game.enabled = false;
		game.level = Make<GameLevel>("Level");
		root = Make("Level Root", game.level.transform).transform;
		return game;
	}

	// Boots the start's own scenes (example/Scenes.cs) to the main menu: first adds to the first scene, ui to the UI
	// scene once it has loaded.
	protected static void BootToMenu(Action first = null, Action ui = null)
	{
		Scenes.Register();
		Host.Load(() => { Scenes.BuildFirst(); first?.Invoke(); });
		// Looked up without the singleton, which would make an empty manager before the UI scene loads.
		Assert.True(Host.Until(() => UnityEngine.Object.FindObjectOfType<PanelManager>() != null, 1));
		if (ui != null) Host.Load(ui);
		Assert.True(Host.Until(() => PanelManager.instance.CurrentPanel != null, 5));
	}

	// A button held for one frame.
	protected static void Tap(string button)
	{
		Host.Button(button, true);
		Host.Frame();
		Host.Button(button, false);
		Host.Frame();
	}
}
