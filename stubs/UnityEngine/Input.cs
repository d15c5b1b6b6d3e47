// Part of a plain stand-in for the Unity engine: Input, fed by the host; Down/Up hold only in the frame the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightAlt = 307, LeftAlt
	}

	public static class Input
	{
		// What the host holds now, and what was held in the current frame and the one before.
		internal static HashSet<string> wanted = new HashSet<string>(), held = new HashSet<string>(), before = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] wantedTouches = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; private set; } = new Touch[0];

		internal static void NextFrame()
		{
			before = held;
			held = new HashSet<string>(wanted);
			touches = wantedTouches;
		}

		static bool Held(string id) { return held.Contains(id); }
		static bool Down(string id) { return held.Contains(id) && !before.Contains(id); }
		static bool Up(string id) { return !held.Contains(id) && before.Contains(id); }

		public static bool GetKey(KeyCode key) { return Held("key:" + key); }
		public static bool GetKeyDown(KeyCode key) { return Down("key:" + key); }
		public static bool GetKeyUp(KeyCode key) { return Up("key:" + key); }
		public static bool GetButton(string name) { return Held("button:" + name); }
		public static bool GetButtonDown(string name) { return Down("button:" + name); }
		public static bool GetButtonUp(string name) { return Up("button:" + name); }
		public static bool GetMouseButtonDown(int button) { return Down("mouse:" + button); }
		/// <summary>
		/// An unknown axis gives 0 here; Unity throws for an axis not set up. GetAxisRaw returns
		/// the same value.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }

		internal static void ResetStatics()
		{
			wanted.Clear(); held.Clear(); before.Clear(); axes.Clear();
			wantedTouches = touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
