// Part of a plain stand-in for the Unity engine: EventSystem (the current selection and pointer-over-UI).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		// Enabled event systems in the order they were enabled; the last one is current.
		static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

		public static EventSystem current
		{
			get { return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null; }
		}

		[SerializeField] GameObject m_FirstSelected;
		GameObject m_CurrentSelected;
		bool selectionGuard;

		public GameObject firstSelectedGameObject
		{
			get { return m_FirstSelected; }
			set { m_FirstSelected = value; }
		}

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		public bool alreadySelecting { get { return selectionGuard; } }

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			// A handler that selects again while a selection is being sent is refused, as in Unity.
			if (selectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
				return;
			}
			if (selected == m_CurrentSelected) return;
			selectionGuard = true;
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
			m_CurrentSelected = selected;
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			selectionGuard = false;
		}

		// Raycasting is not simulated: the host says whether the pointer is over the UI.
		public bool IsPointerOverGameObject() { return Host.PointerOverUI; }

		protected override void OnEnable()
		{
			base.OnEnable();
			enabledSystems.Add(this);
		}

		protected override void OnDisable()
		{
			enabledSystems.Remove(this);
			base.OnDisable();
		}

		internal static void ResetStatics() { enabledSystems.Clear(); }
	}
}
