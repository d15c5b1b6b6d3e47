// Part of a plain stand-in for the Unity engine: Canvas and CanvasGroup.
namespace UnityEngine
{
	// Nothing is drawn here; a canvas only marks the root of a UI and owns its RectTransform.
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		// A root canvas has the screen's size, kept in step as the screen changes.
		void Awake() { Fit(); }
		void Update() { Fit(); }

		void Fit()
		{
			if (transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null)
				((RectTransform)transform).sizeDelta = new Vector2(Screen.width, Screen.height);
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_BlocksRaycasts = true;
		[SerializeField] bool m_IgnoreParentGroups;

		public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
		public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
	}
}
