// Part of a plain stand-in for the Unity engine: the event handler interfaces and ExecuteEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler
		{
			get { return (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d)); }
		}
		public static EventFunction<IPointerExitHandler> pointerExitHandler
		{
			get { return (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d)); }
		}
		public static EventFunction<ISubmitHandler> submitHandler
		{
			get { return (h, d) => h.OnSubmit(d); }
		}
		public static EventFunction<ISelectHandler> selectHandler
		{
			get { return (h, d) => h.OnSelect(d); }
		}
		public static EventFunction<IDeselectHandler> deselectHandler
		{
			get { return (h, d) => h.OnDeselect(d); }
		}

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			var typed = data as T;
			if (typed == null) throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data == null ? "null" : data.GetType().ToString(), typeof(T)));
			return typed;
		}

		/// <summary>
		/// Sends the event to every component of target that handles T: enabled behaviours only, and
		/// nothing on an inactive object. Returns whether any handler got it.
		/// </summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;

			var handlers = new List<T>();
			foreach (var component in target.GetComponents<Component>())
			{
				if (!(component is T)) continue;
				var behaviour = component as Behaviour;
				if (behaviour != null && !behaviour.isActiveAndEnabled) continue;
				handlers.Add((T)(object)component);
			}

			foreach (var handler in handlers)
			{
				// As in Unity, a throwing handler is logged and the others still run.
				try { functor(handler, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return handlers.Count > 0;
		}
	}
}
