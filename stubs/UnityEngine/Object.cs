// Part of a plain stand-in for the Unity engine: the base object, its null semantics, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		// Plain reference equality: object.Equals(x, null) does not see a destroyed object as null.
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		// ---- Find ----
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in GameObject.all.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) { found.Add(go); continue; }
				foreach (var c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		// ---- Instantiate: copies the hierarchy, remapping references inside it ----
		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null)
			{
				// An object that sits on no GameObject, such as an asset, gets only a shallow
				// field copy in this stub, so its lists and arrays stay shared with the original,
				// unlike Unity, which copies such an object through serialization.
				var copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var gos = new List<GameObject>();
			Collect(root, gos);
			foreach (var go in gos)
			{
				// Each clone starts as a copy of every field, private and non-serialized ones
				// included, and dictionaries are then copied too, unlike Unity's Instantiate,
				// which carries over only serialized fields and leaves the rest at their initial
				// values.
				map[go] = go.MemberwiseClone();
				foreach (var c in go.components) map[c] = c.MemberwiseClone();
			}
			foreach (var pair in map.ToArray()) Remap(pair.Value, map);
			var rootClone = (GameObject)map[root];
			foreach (var go in gos)
			{
				var clone = (GameObject)map[go];
				clone.dontDestroy = false;
				foreach (var c in clone.components) { c.gameObject = clone; c.ResetLifecycle(); }
				GameObject.all.Add(clone);
			}
			rootClone.name = root.name + "(Clone)";
			rootClone.transform.parentTransform = null;
			if (position.HasValue) rootClone.transform.position = position.Value;
			if (rotation.HasValue) rootClone.transform.rotation = rotation.Value;
			Engine.Activate(rootClone);
			return original is GameObject ? rootClone : (Object)map[original];
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var child in go.transform.children) Collect(child.gameObject, into);
		}

		static void Remap(object target, Dictionary<object, object> map)
		{
			for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.IsInitOnly && f.FieldType.IsValueType) continue;
					var value = f.GetValue(target);
					var copy = CopyValue(value, map);
					if (!ReferenceEquals(copy, value)) f.SetValue(target, copy);
				}
		}

		// References into the copied hierarchy point at the copies; arrays, lists, dictionaries and
		// serializable plain classes are copied; everything else is shared.
		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate || value is Type || value is MemberInfo) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			var type = value.GetType();
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				map[value] = copy;
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (var item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value is IDictionary dict && type.IsGenericType)
			{
				var copy = (IDictionary)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map);
				return copy;
			}
			if (type.IsValueType)
			{
				if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine") return value;
				var boxed = CloneMember(value);
				Remap(boxed, map);
				return boxed;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is IEnumerator))
			{
				var copy = CloneMember(value);
				map[value] = copy;
				Remap(copy, map);
				return copy;
			}
			return value;
		}

		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object CloneMember(object value) { return memberwise.Invoke(value, null); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset() { text = ""; }
		public TextAsset(string text) { this.text = text; }
	}
}
