// Part of a plain stand-in for the Unity engine: CanvasRenderer, Graphic, Text and Image.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	// Holds the alpha that cross-fades act on, apart from the graphic's own colour, as in Unity.
	public sealed class CanvasRenderer : Component
	{
		float alpha = 1f;

		public float GetAlpha() { return alpha; }
		public void SetAlpha(float alpha) { this.alpha = alpha; }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		// The running alpha fade, advanced in Update.
		bool fading;
		float fadeFrom, fadeTo, fadeDuration, fadeElapsed;
		bool fadeIgnoreTimeScale;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public CanvasRenderer canvasRenderer
		{
			get
			{
				var renderer = GetComponent<CanvasRenderer>();
				if (renderer == null) renderer = gameObject.AddComponent<CanvasRenderer>();
				return renderer;
			}
		}

		/// <summary>
		/// Fades the renderer's alpha to alpha over duration seconds (scaled time unless
		/// ignoreTimeScale); at once when duration is 0 or the object is inactive.
		/// </summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fading = false;
			if (duration <= 0f || !gameObject.activeInHierarchy)
			{
				canvasRenderer.SetAlpha(alpha);
				return;
			}
			fadeFrom = canvasRenderer.GetAlpha();
			fadeTo = alpha;
			fadeDuration = duration;
			fadeElapsed = 0f;
			fadeIgnoreTimeScale = ignoreTimeScale;
			fading = true;
		}

		void Update()
		{
			if (!fading) return;
			fadeElapsed += fadeIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = Mathf.Clamp01(fadeElapsed / fadeDuration);
			canvasRenderer.SetAlpha(Mathf.Lerp(fadeFrom, fadeTo, t));
			if (t >= 1f) fading = false;
		}
	}

	public class Text : Graphic
	{
		[SerializeField] protected string m_Text = string.Empty;
		[SerializeField] bool m_RichText = true;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		/// <summary>
		/// Sizes the rect to the sprite's pixel size (at the default 100 pixels per unit on both
		/// sprite and canvas); nothing without a sprite.
		/// </summary>
		public virtual void SetNativeSize()
		{
			if (m_Sprite == null) return;
			var rt = rectTransform;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
		}
	}
}
