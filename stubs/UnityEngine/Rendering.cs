// Part of a plain stand-in for the Unity engine: renderers, sprites, textures, materials, shaders, particles and colour space.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		// No shader files here: any name gives a shader of that name.
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		// The renderer this material was instanced for by Renderer.material.
		internal Renderer instanceOwner;

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (var pair in source.floats) floats[pair.Key] = pair.Value;
			foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
		}

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f); }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite
			{
				texture = texture,
				rect = rect,
			};
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		// Set by the host, which plays the camera's part.
		public bool isVisible { get; internal set; }

		public Material sharedMaterial;

		// First access makes this renderer its own copy of the shared material, which then
		// becomes the shared one, as in Unity.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.instanceOwner != this)
				{
					Material source = sharedMaterial ?? new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
					Material copy = new Material(source) { name = source.name + " (Instance)" };
					copy.instanceOwner = this;
					sharedMaterial = copy;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	// No simulation: particles exist only by Emit and go only by Clear.
	public class ParticleSystem : Component
	{
		bool playing;
		int count;

		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return count; } }

		// The children's systems follow when withChildren is set (Unity's default).
		IEnumerable<ParticleSystem> Affected(bool withChildren)
		{
			if (!withChildren) return new[] { this };
			return GetComponentsInChildren<ParticleSystem>(true);
		}

		public void Play(bool withChildren = true) { foreach (var p in Affected(withChildren)) p.playing = true; }
		public void Stop(bool withChildren = true) { foreach (var p in Affected(withChildren)) p.playing = false; }
		public void Clear(bool withChildren = true) { foreach (var p in Affected(withChildren)) p.count = 0; }
		public void Emit(int count) { this.count += count; }
	}

	public enum ColorSpace { Uninitialized = -1, Gamma = 0, Linear = 1 }

	public static class QualitySettings
	{
		// A project setting in Unity; settable here so the host and tests can choose it.
		public static ColorSpace activeColorSpace { get; set; }

		internal static void ResetStatics() { activeColorSpace = ColorSpace.Gamma; }
	}
}
