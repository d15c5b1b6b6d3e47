/*
 * Shows a two-state option as an on label and an off label, and recolours them when the option is
 * selected by navigation or hovered by the pointer. Each time the object is enabled, the value is
 * reloaded, either from a GameOptions field found by name through reflection or from the
 * serialized default. Horizontal input while selected, or a direct Toggle call, flips the value
 * and writes it back to GameOptions under optionVariableName.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using System.Reflection;

public class ToggleOption : MonoBehaviour, 
							IPointerExitHandler,
							IPointerEnterHandler
{
	[SerializeField] private string optionVariableName;
	[SerializeField] private string getValueFromOptions;

	[SerializeField] private bool defaultValue;

	[SerializeField] private Text onLabel;
	[SerializeField] private Text offLabel;

	[SerializeField] private Color selectedOnColor;
	[SerializeField] private Color selectedOffColor;
	[SerializeField] private Color deselectedOnColor;
	[SerializeField] private Color deselectedOffColor;

	[SerializeField] private float timeBuffer = 0.4f;

	private float nextAllowedSetTime;
	
	private bool optionValue;
	
	private bool selected;
	private bool mouseOver;

	/// <summary>
	/// Called by Unity
	/// </summary>
	private void OnEnable()
	{
		SetDefaultValue();
		SetLabelColor();
	}

	/// <summary>
	/// Sets the default value.
	/// </summary>
	public void SetDefaultValue()
	{
		// An empty name means the serialized default is used; otherwise it must name a public bool
		// field on GameOptions for the cast below to succeed.
		if(getValueFromOptions != string.Empty)
		{
			FieldInfo field = GameOptions.instance.GetType().GetField(getValueFromOptions);
            optionValue = (bool)field.GetValue(GameOptions.instance);
		}
		else
		{
			optionValue = defaultValue;
		}
	}

	/// <summary>
	/// Called by Unity.
	/// </summary>
	private void Update()
	{
		// The cached flag flips only when it disagrees with the EventSystem's current selection,
		// so the labels are recoloured once per change rather than every frame.
		if(!selected && EventSystem.current.currentSelectedGameObject == gameObject || 
		   selected && EventSystem.current.currentSelectedGameObject != gameObject)
		{
			selected = !selected;
			SetLabelColor();
		}

		// A push past 0.1 in either direction toggles the value. The timeBuffer gate stops a held
		// stick from flipping it every frame: with 0.4, it flips at most about every 0.4 seconds.
		if(selected && Time.unscaledTime > nextAllowedSetTime && gameObject &&
			Mathf.Abs(CrossPlatformInputManager.GetAxisRaw("Horizontal")) > 0.1f)
		{
			Toggle();
		}
	}

	/// <summary>
	/// Toggles this instance.
	/// </summary>
	public void Toggle()
	{
		optionValue = !optionValue;

		// Every Toggle call, not just stick input, restarts the input cooldown that Update checks.
		nextAllowedSetTime = Time.unscaledTime + timeBuffer;
		SetLabelColor();
		GameOptions.instance.SetVariableValue(optionVariableName, optionValue);
	}

	/// <summary>
	/// Handles pointer enter 
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerEnter(PointerEventData eventData)
	{
		mouseOver = true;

		SetLabelColor();
	}

	/// <summary>
	/// Handles pointer exit 
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerExit(PointerEventData eventData)
	{
		mouseOver = false;
		
		SetLabelColor();
	}

	/// <summary>
	/// Sets the color of the labels.
	/// </summary>
	private void SetLabelColor()
	{
		if(selected || mouseOver)
		{
			// The label that matches the current value gets the "on" colour, so with a false value
			// offLabel shows selectedOnColor.
			onLabel.color = optionValue ? selectedOnColor : selectedOffColor;
			offLabel.color = optionValue ? selectedOffColor : selectedOnColor;
		}
		else
		{
			onLabel.color = optionValue ? deselectedOnColor : deselectedOffColor;
			offLabel.color = optionValue ? deselectedOffColor : deselectedOnColor;
		}
	}
}
