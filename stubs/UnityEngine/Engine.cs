// Part of a plain stand-in for the Unity engine: the player loop (lifecycle calls, coroutines, destroys) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal enum Phase { Other, Update, EndOfFrame }
		internal static Phase phase;
		internal static bool loading;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived method of that name, any access; parameters: 0 or 1 (-1 for either, 1 preferred when a value is sent).
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			var key = (type, name, parameters);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethod) continue;
					int count = m.GetParameters().Length;
					if (count == parameters || parameters == -1 && count <= 1) { found = m; if (count == 1 || parameters != -1) break; }
				}
			methods[key] = found;
			return found;
		}
		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			if (value != null) return FindMethod(type, name, 1) ?? FindMethod(type, name, 0);
			return FindMethod(type, name, 0) ?? FindMethod(type, name, 1);
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static void Lifecycle(Component c, string name)
		{
			var result = Call(FindMethod(c.GetType(), name, 0), c, null);
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
		}

		// ---- Activation ----
		internal static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken) { c.awoken = true; Lifecycle(c, "Awake"); }
			var b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			if (b.enableCalled) return;
			b.enableCalled = true;
			if (!b.started) b.startQueued = true;
			Lifecycle(b, "OnEnable");
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.enableCalled) return;
			b.enableCalled = false;
			Lifecycle(b, "OnDisable");
		}

		internal static void Activate(GameObject go)
		{
			if (loading || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray()) Wake(c);
			foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c is Behaviour b) Disable(b);
				StopCoroutines(c);
			}
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		static void StopCoroutines(Component c) { foreach (var co in coroutines) if (co.owner == c) co.done = true; }

		internal static void MakeRect(GameObject go)
		{
			var old = go.transform;
			if (old is RectTransform) return;
			var rect = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			rect.gameObject = go;
			rect.parentTransform = old.parentTransform;
			rect.children = old.children;
			rect.awoken = old.awoken;
			foreach (var child in rect.children) child.parentTransform = rect;
			if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
			go.components[go.components.IndexOf(old)] = rect;
			go.transform = rect;
		}

		// ---- Destroy ----
		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				if (c is Behaviour b) Disable(b);
				StopCoroutines(c);
				if (c.awoken) Lifecycle(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c.awoken) Lifecycle(c, "OnDestroy");
			foreach (var c in go.components) c.destroyed = true;
			go.destroyed = true;
			GameObject.all.Remove(go);
			foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
		}

		// ---- The frame ----
		static float fixedAccumulator;

		internal static void Frame()
		{
			phase = Phase.Other;
			SceneManagement.SceneManager.RunPending();
			Time.Advance();
			Input.NextFrame();

			foreach (var c in Behaviours())
				if (c.startQueued && c.enableCalled)
				{
					c.startQueued = false;
					c.started = true;
					Lifecycle(c, "Start");
				}

			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				// Only deltaTime switches to the fixed step here; Time.time keeps the frame's
				// value, while Unity returns the fixed-step clock (fixedTime) inside FixedUpdate.
				Time.inFixedStep = true;
				foreach (var b in Behaviours()) if (b.started && b.enableCalled) Lifecycle(b, "FixedUpdate");
				Time.inFixedStep = false;
			}

			foreach (var b in Behaviours()) if (b.started && b.enableCalled) Lifecycle(b, "Update");
			phase = Phase.Update;
			RunCoroutines();
			phase = Phase.Other;
			foreach (var b in Behaviours()) if (b.started && b.enableCalled) Lifecycle(b, "LateUpdate");

			// Destroyed before rendering, so end-of-frame coroutines no longer find them, as in Unity.
			foreach (var pair in destroyQueue.ToArray())
				if (pair.Value <= Time.time)
				{
					destroyQueue.Remove(pair);
					DestroyNow(pair.Key);
				}

			phase = Phase.EndOfFrame;
			RunCoroutines();
			phase = Phase.Other;
		}

		static List<Behaviour> Behaviours()
		{
			var list = new List<Behaviour>();
			foreach (var go in GameObject.all.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components.ToArray())
						if (c is Behaviour b && !b.destroyed && b.enabled) list.Add(b);
			return list;
		}

		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
				if (!co.done && co.Ready(phase) && !co.owner.destroyed) co.Step();
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Reset()
		{
			loading = false;
			foreach (var go in GameObject.all.ToArray()) if (go.transform.parentTransform == null) DestroyNow(go);
			GameObject.all.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			fixedAccumulator = 0;
			phase = Phase.Other;
		}
	}

	public static class Time
	{
		internal static bool inFixedStep;
		static float frameDelta;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// This reads the simulated unscaled clock in this stub, unlike Unity, where it is measured
		/// real time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		internal const float frameLength = 1f / 60f;

		internal static void Advance()
		{
			frameCount++;
			// Every frame lasts exactly 1/60 s of unscaled time here, unlike Unity, which measures
			// the real time between frames.
			unscaledDeltaTime = frameLength;
			unscaledTime += frameLength;
			frameDelta = frameLength * timeScale;
			time += frameDelta;
		}

		internal static void ResetStatics()
		{
			time = unscaledTime = unscaledDeltaTime = frameDelta = 0;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}
}
