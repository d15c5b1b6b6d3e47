// Part of a plain stand-in for the Unity engine: Gizmos (recorded), Analytics (recorded) and WWW (no network).
using System.Collections.Generic;

namespace UnityEngine
{
	// Nothing is drawn; each call is kept so the host and tests can see what would be.
	public static class Gizmos
	{
		public class Record
		{
			public string kind;     // "Sphere", "Cube" or "Icon"
			public Vector3 center;
			public Vector3 size;    // the cube's size, or the sphere's radius in x
			public string name;     // the icon's file name
			public Color color;
		}

		public static readonly List<Record> drawn = new List<Record>();
		public static Color color = Color.white;

		public static void DrawSphere(Vector3 center, float radius)
		{
			drawn.Add(new Record { kind = "Sphere", center = center, size = new Vector3(radius, 0f, 0f), color = color });
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
			drawn.Add(new Record { kind = "Cube", center = center, size = size, color = color });
		}

		public static void DrawIcon(Vector3 center, string name, bool allowScaling = true)
		{
			drawn.Add(new Record { kind = "Icon", center = center, name = name, color = color });
		}

		internal static void ResetStatics()
		{
			drawn.Clear();
			color = Color.white;
		}
	}

	// No network here: every request ends at once with an error and no content.
	public class WWW
	{
		public WWW(string url)
		{
			this.url = url;
			error = "Cannot connect to destination host (no network)";
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public Texture2D texture { get { return null; } }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	// A plain stand-in of the service: events are recorded, never sent.
	public static class Analytics
	{
		public class Event
		{
			public string name;
			public Dictionary<string, object> data;
		}

		public static readonly List<Event> events = new List<Event>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var copy = eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>();
			events.Add(new Event { name = customEventName, data = copy });
			return AnalyticsResult.Ok;
		}

		internal static void ResetStatics() { events.Clear(); }
	}
}
