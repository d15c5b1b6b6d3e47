/*
 * Stores an accordion group's transition settings: whether sections switch instantly or tween, and
 * for how long. Unity adds the required vertical layout, size fitter and toggle group alongside
 * it.
 */
using UnityEngine; 
using UnityEngine.UI; 
using UnityEngine.Events; 

namespace UnityEngine.UI.Extensions 
{ 
	[AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
	[RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
	public class Accordion : MonoBehaviour
	{
		public enum Transition
		{
			Instant,
			Tween
		}

		[SerializeField]
		private Transition m_Transition = Transition.Instant;

		[SerializeField]
		private float m_TransitionDuration = 0.3f;

		public Transition transition
		{
			get { return m_Transition; }
			set { m_Transition = value; }
		}

		public float transitionDuration
		{
			get { return m_TransitionDuration; }
			set { m_TransitionDuration = value; }
		}
	}
}
