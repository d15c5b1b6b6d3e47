// Part of a plain stand-in for the Unity engine: the Animator's parameters and current state (no state machine runs).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int shortNameHash { get; internal set; }
		public int fullPathHash { get; internal set; }
		public float length { get; internal set; }

		// True for the state's short name or its full path ("Base Layer.Name").
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == shortNameHash || hash == fullPathHash;
		}
	}

	// Parameters are kept by hash; the host plays what the controller would by calling Play and
	// the animation events itself. Triggers stay set until ResetTrigger, as nothing consumes them.
	public class Animator : Behaviour
	{
		const string LayerName = "Base Layer";

		public float speed = 1f;

		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> ints = new Dictionary<int, int>();

		int stateHash;
		int statePathHash;

		// The last trigger set by name (or null), for the host and tests to read.
		public string lastTrigger { get; private set; }

		// FNV-1a over the characters: one stable hash for parameters and states.
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name ?? "")
				{
					hash ^= c;
					hash *= 16777619;
				}
				int result = (int)hash;
				lock (names) names[result] = name;
				return result;
			}
		}

		// Names seen by StringToHash, so Play(hash) can still work out the full path.
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }

		public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }

		public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int v; return ints.TryGetValue(id, out v) ? v : 0; }

		// A trigger is a bool parameter that the state machine would reset; GetBool reads it.
		public void SetTrigger(string name) { lastTrigger = name; bools[StringToHash(name)] = true; }
		public void ResetTrigger(string name) { bools[StringToHash(name)] = false; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string n;
			// A full-path hash is taken as is; a short name gets the layer's path.
			if (names.TryGetValue(stateNameHash, out n) && n.StartsWith(LayerName + "."))
			{
				statePathHash = stateNameHash;
				stateHash = StringToHash(n.Substring(LayerName.Length + 1));
			}
			else
			{
				stateHash = stateNameHash;
				statePathHash = n != null ? StringToHash(LayerName + "." + n) : stateNameHash;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo
			{
				shortNameHash = stateHash,
				fullPathHash = statePathHash,
				length = 1f,
			};
		}

		public bool IsInTransition(int layerIndex) { return false; }
	}
}
