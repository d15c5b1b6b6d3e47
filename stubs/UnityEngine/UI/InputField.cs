// Part of a plain stand-in for the Unity engine: InputField (typing is the host's: set text, then invoke onEndEdit).
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, ISelectHandler, IDeselectHandler
	{
		public enum CharacterValidation { None, Integer, Decimal, Alphanumeric }

		[System.Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = string.Empty;
		[SerializeField] CharacterValidation m_CharacterValidation = CharacterValidation.None;
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public CharacterValidation characterValidation { get { return m_CharacterValidation; } set { m_CharacterValidation = value; } }

		/// <summary>
		/// As in Unity, text set while a validation is chosen keeps only the characters that the
		/// validation accepts, checked one by one against the text kept so far.
		/// </summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				if (value == null) value = string.Empty;
				if (m_CharacterValidation == CharacterValidation.None)
				{
					m_Text = value;
					return;
				}
				var kept = new StringBuilder();
				foreach (char c in value)
					if (Accepts(kept.ToString(), c)) kept.Append(c);
				m_Text = kept.ToString();
			}
		}

		bool Accepts(string sofar, char c)
		{
			switch (m_CharacterValidation)
			{
				case CharacterValidation.Integer:
				case CharacterValidation.Decimal:
					if (c >= '0' && c <= '9') return true;
					if (c == '-' && sofar.Length == 0) return true;
					return c == '.' && m_CharacterValidation == CharacterValidation.Decimal && !sofar.Contains(".");
				case CharacterValidation.Alphanumeric:
					return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9');
				default:
					return true;
			}
		}

		// Selects the field; only when active and interactable.
		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable()) return;
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject && !EventSystem.current.alreadySelecting)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnSelect(BaseEventData eventData) { ActivateInputField(); }

		// Typing is the host's, and so is onEndEdit when the selection leaves.
		public virtual void OnDeselect(BaseEventData eventData) { }
	}
}
