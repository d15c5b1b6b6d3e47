/*
 * Cycles a settings menu entry through the labels in optionText and writes the chosen index into
 * GameOptions. On enable, the start index is read by reflection from a named GameOptions field or
 * property, or comes from defaultValue. Update follows EventSystem selection to colour the label,
 * steps the index on horizontal input with an unscaled-time cooldown, and redraws the text when
 * the localization language changes. Toggle wraps the index, refreshes the label and pushes the
 * new value through GameOptions.SetVariableValue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Changes a GameOption variable
/// </summary>
public class CycleOption : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    [SerializeField]
    private float timeBuffer = 0.4f;

    [SerializeField]
    private string optionVariableName;
    [SerializeField]
    private bool isProperty;
    [SerializeField]
    private string getValueFromOptions;
    [SerializeField]
    private int defaultValue;
    [SerializeField]
    private Text optionLabel;
    [SerializeField]
    private Color selectedColor;
    [SerializeField]
    private Color deselectedColor;

    /// <summary>
    /// Unscaled time before which horizontal input is ignored, so holding the stick steps once per
    /// timeBuffer even while the game is paused.
    /// </summary>
    private float nextAllowedSetTime;

    [SerializeField]
    private string[] optionText;
    [SerializeField]
    private bool useLocalizationStrings;
    private string previousLanguage;

    private int optionIndex;
    private bool selected;
    private bool mouseOver;

    void OnEnable()
    {
        Refresh();
    }

    private void Refresh()
    {
        SetDefaultValue();
        SetText();
        SetLabelColor();
        previousLanguage = I2.Loc.LocalizationManager.CurrentLanguage;
    }

    void Update()
    {
        //All this stuff is just to get us color changes based on highlight
        if (!selected && EventSystem.current.currentSelectedGameObject == gameObject
            || selected && EventSystem.current.currentSelectedGameObject != gameObject)
        {
            // This flips only when the selection state actually changes, so the colour is not
            // reset every frame.
            selected = !selected;
            SetLabelColor();
        }

        // Input is only read while this entry is the selected object and the cooldown has passed.
        if (selected && Time.unscaledTime > nextAllowedSetTime && enabled)
        {
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Horizontal") > 0.1f)
            {
                Toggle(true);
            }
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Horizontal") < -0.1f)
            {
                Toggle(false);
            }
        }

        // The language is polled each frame, and the label is re-translated only when the language
        // differs from the one stored at the last refresh.
        if(useLocalizationStrings && I2.Loc.LocalizationManager.CurrentLanguage != previousLanguage)
        {
            previousLanguage = I2.Loc.LocalizationManager.CurrentLanguage;
            SetText();
        }
    }

    public void SetDefaultValue()
    {
        // An empty name means no GameOptions lookup, and defaultValue is used instead.
        if (getValueFromOptions != string.Empty)
        {
            if (isProperty)
            {
                System.Reflection.PropertyInfo propertyInfo = GameOptions.instance.GetType().GetProperty(getValueFromOptions);
                // The reflected value is unboxed straight to int, so the named member has to be of
                // type int.
                optionIndex = (int)propertyInfo.GetValue(GameOptions.instance, null);
            }
            else
            {
                System.Reflection.FieldInfo fieldInfo = GameOptions.instance.GetType().GetField(getValueFromOptions);
                optionIndex = (int)fieldInfo.GetValue(GameOptions.instance);
            }
        }
        else
            optionIndex = defaultValue;

    }

    public void Toggle()
    {
        Toggle(true);
    }

    public void Toggle(bool next)
    {
        if (next)
        {
            optionIndex++;
        }
        else
        {
            optionIndex--;
        }
        // The index wraps at both ends, e.g. with 3 labels, going back from 0 gives 2 and going
        // forward from 2 gives 0.
        if (optionIndex < 0)
            optionIndex = optionText.Length - 1;
        else if (optionIndex == optionText.Length)
            optionIndex = 0;

        SetText();
        nextAllowedSetTime = Time.unscaledTime + timeBuffer;
        SetLabelColor();
        // The same isProperty flag that decides how the value is read also tells GameOptions how
        // to write it.
        GameOptions.instance.SetVariableValue(optionVariableName, optionIndex, isProperty);
    }

    //Mouse Events
    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseOver = true;
        SetLabelColor();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseOver = false;
        SetLabelColor();
    }

    private void SetText()
    {
        if(useLocalizationStrings)
            optionLabel.text = I2.Loc.ScriptLocalization.Get(optionText[optionIndex]);
        else
            optionLabel.text = optionText[optionIndex];
    }

    private void SetLabelColor()
    {
        // The label is highlighted by either keyboard or gamepad selection or mouse hover, and
        // stays highlighted until both are gone.
        optionLabel.color = (selected || mouseOver) ? selectedColor : deselectedColor;
    }
}
