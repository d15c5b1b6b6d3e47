using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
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
}
