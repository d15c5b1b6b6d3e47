// Part of a plain stand-in for the Unity engine: scenes, PlayerPrefs, Application, Screen, Cursor, Debug and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
		}

		// Loads requested at the start of the next frame, as the engine does.
		internal static void RunPending()
		{
			var loads = pending.ToArray();
			pending.Clear();
			foreach (var load in loads)
			{
				if (load.Value == LoadSceneMode.Single)
				{
					foreach (var go in GameObject.all.ToArray())
						if (go.transform.parent == null && !go.dontDestroy) Engine.DestroyNow(go);
				}
				Host.Load(builders[load.Key]);
			}
		}

		internal static void ResetStatics() { builders.Clear(); pending.Clear(); }
	}
}

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// Kept in a file, so progress lasts between runs; read again whenever the data path changes.
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				values = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						var parts = line.Split('\t');
						if (parts.Length < 3) continue;
						var text = Uri.UnescapeDataString(parts[2]);
						var key = Uri.UnescapeDataString(parts[0]);
						if (parts[1] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
						else if (parts[1] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
						else values[key] = text;
					}
				return values;
			}
		}

		/// <summary>
		/// Each set writes the whole file at once, where Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t"
				+ (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
				+ Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		internal static void ResetStatics() { values = null; loadedFrom = null; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }

	public static class Application
	{
		static readonly string defaultDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in", "persistent");
		/// <summary>
		/// By default this is a folder under the system temp path, not Unity's per-product folder,
		/// and the host may change it.
		/// </summary>
		public static string persistentDataPath { get; internal set; } = defaultDataPath;
		/// <summary>
		/// This is the program's own folder, not the game's data folder that Unity gives.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// <summary>
		/// Fixed at LinuxPlayer unless the host sets it; Unity reports the platform that is
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		internal static bool quitRequested;

		/// <summary>
		/// Only raises a flag for the host to read; Unity closes the player.
		/// </summary>
		public static void Quit() { quitRequested = true; }

		// No renderer: the shot is a blank placeholder image of the screen's size.
		public static void CaptureScreenshot(string filename)
		{
			var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, BlankPng.Make(Screen.width, Screen.height));
		}

		internal static void ResetStatics()
		{
			quitRequested = false;
			platform = RuntimePlatform.LinuxPlayer;
		}
	}

	internal static class BlankPng
	{
		// A white RGB PNG of the given size, written without any imaging library.
		internal static byte[] Make(int width, int height)
		{
			var raw = new MemoryStream();
			for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(Enumerable.Repeat((byte)255, width * 3).ToArray(), 0, width * 3); }
			var packed = new MemoryStream();
			using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new List<byte>();
			header.AddRange(BigEndian(width)); header.AddRange(BigEndian(height)); header.AddRange(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(BigEndian(data.Length), 0, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (var b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian((int)~crc), 0, 4);
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 and 96 dpi unless the host sets them; Unity reports the real
		/// display.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static float dpi { get; internal set; } = 96f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		internal static void ResetStatics() { width = 1280; height = 720; dpi = 96f; orientation = ScreenOrientation.LandscapeLeft; }
	}

	public enum CursorMode { Auto, ForceSoftware }
	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
		/// <summary>
		/// Ignored here; Unity replaces the cursor image with the texture.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
		internal static void ResetStatics() { visible = true; lockState = CursorLockMode.None; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// A registered asset first, else a file in the Resources folder beside the game.
		public static Object Load(string path)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset)) return asset;
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(folder)) return null;
			var file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			if (file == null) return null;
			// A PNG gives a texture holding only the width and height read from its IHDR header at
			// bytes 16 and 20, with no pixels, where Unity loads the image itself.
			if (file.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
			{
				var bytes = File.ReadAllBytes(file);
				var tex = new Texture2D(ReadInt(bytes, 16), ReadInt(bytes, 20));
				tex.name = Path.GetFileName(path);
				return tex;
			}
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		/// <summary>
		/// Does nothing and returns nothing here; Unity unloads unused assets and returns an
		/// operation to wait on.
		/// </summary>
		public static void UnloadUnusedAssets() { }
		static int ReadInt(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		internal static void ResetStatics() { assets.Clear(); }
	}
}
