using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using System.Reflection;

/// <summary>
/// A slider setting driven by the pad's horizontal axis or the mouse. It writes changes to
/// GameOptions by field name and highlights while selected or hovered.
/// </summary>
public class SliderOption : MonoBehaviour, 
							IPointerExitHandler,
							IPointerEnterHandler
{
	[SerializeField] private string optionVariableName;
	[SerializeField] private string getValueFromOptions;

	[SerializeField] private float defaultValue = 0.7f;
	[SerializeField] private float stepValue = 0.1f;
	/// <summary>
	/// This is the minimum number of seconds between pad steps, in unscaled time, so it still
	/// counts when timeScale is zero.
	/// </summary>
	[SerializeField] private float timeBuffer = 0.4f;

	[SerializeField] private Slider slider;

	private Color selectedColor;
	private Color deselectedColor;

	private float nextAllowedSetTime;
	
	private float optionValue;
	private float previousValue;

	private bool selected;
	private bool mouseOver;
	
	/// <summary>
	/// Called by Unity
	/// </summary>
	private void Start()
	{
		// Needs a Button on this object; its highlighted and normal colours become the slider's
		// highlight colours.
		ColorBlock colors = GetComponent<Button>().colors;

		selectedColor = colors.highlightedColor;
		deselectedColor = colors.normalColor;

		SetDefaultValue();
		SetLabelColor();
	}

	/// <summary>
	/// Sets the option to its default value.
	/// </summary>
	private void OnEnable()
	{
		// On first enable this runs before Start, while the colours are still unset, so Start
		// repeats both calls.
		SetDefaultValue();
		SetLabelColor();
	}

	/// <summary>
	/// Called by Unity.
	/// </summary>
	private void Update()
	{
		// Selection is polled from the EventSystem, since no select or deselect handlers are
		// implemented.
		if(!selected && EventSystem.current.currentSelectedGameObject == gameObject || 
		   selected && EventSystem.current.currentSelectedGameObject != gameObject)
		{
			selected = !selected;
			SetLabelColor();
		}

		// Holding the stick past the 0.1 dead zone repeats one step every timeBuffer seconds.
		if(selected && Time.unscaledTime > nextAllowedSetTime && gameObject)
		{
			if(CrossPlatformInputManager.GetAxisRaw("Horizontal") > 0.1f)
			{
				IncreaseValue(stepValue);
			}
			
			if(CrossPlatformInputManager.GetAxisRaw("Horizontal") < -0.1f)
			{
				DecreaseValue(stepValue);
			}
		}

		// The slider's own value is read back, so mouse drags are picked up too. GameOptions is
		// written only when the value changes.
		optionValue = slider.value;

		if(optionVariableName != string.Empty && optionValue != previousValue)
		{
			GameOptions.instance.SetVariableValue(optionVariableName, optionValue);
			
			previousValue = optionValue;
		}
		
	}

	/// <summary>
	/// Increases the value of the option.
	/// </summary>
	/// <param name="value">Value.</param>
	public void IncreaseValue(float value)
	{
		ChangeValue(value);
	}

	/// <summary>
	/// Decreases the value of the option.
	/// </summary>
	/// <param name="value">Value.</param>
	public void DecreaseValue(float value)
	{
		ChangeValue(-value);
	}
	
	/// <summary>
	/// Changes the value of the option.
	/// </summary>
	/// <param name="value">Value.</param>
	public void ChangeValue(float value)
	{
		// Clamped to 0..1 whatever the slider's range; for example 0.95 + 0.1 gives 1.
		optionValue = Mathf.Clamp01(optionValue + value);

		slider.value = optionValue;

		nextAllowedSetTime = Time.unscaledTime + timeBuffer;

		SetLabelColor();
	}

	/// <summary>
	/// Sets the default value to either the default override or the option's value.
	/// </summary>
	public void SetDefaultValue()
	{
		if(getValueFromOptions != string.Empty)
		{
			// Must name a public float field on GameOptions; otherwise GetField returns null or
			// the cast throws.
			FieldInfo field = GameOptions.instance.GetType().GetField(getValueFromOptions);
			optionValue = (float)field.GetValue(GameOptions.instance);
		}
		else
		{
			optionValue = defaultValue;
		}
		
		// previousValue is left alone here, so the next Update writes this value to GameOptions if
		// it differs from the last one written.
		slider.value = optionValue;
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
		ColorBlock colors = slider.colors;

		colors.normalColor = selected || mouseOver ?  selectedColor : deselectedColor;

		slider.colors = colors;
	}
}
