/*
 * Tracks whether the player last used a joystick or the keyboard by reading three raw axes per
 * device each frame against minSensitivity. PanelManager.instance.SelectHintBox is called only on
 * the frame the active source changes, not every frame.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class InputSourceDetection : MonoBehaviour
{
    public bool usingJoystick;
    /// <summary>
    /// Both flags start false, so the first input over the threshold sets one of them and updates
    /// the hint.
    /// </summary>
    private bool usingKeyboard;

    [SerializeField] private float minSensitivity = 0.1f;

    void Update()
    {
        bool sourceChanged = false;
        bool keyboardCheck = Mathf.Abs(CrossPlatformInputManager.GetAxisRaw("VertKeyboard")) > minSensitivity
                        || Mathf.Abs(CrossPlatformInputManager.GetAxisRaw("HorizKeyboard")) > minSensitivity
                        || Mathf.Abs(CrossPlatformInputManager.GetAxisRaw("ButtonKeyboard")) > minSensitivity;
        bool joystickCheck = Mathf.Abs(CrossPlatformInputManager.GetAxisRaw("VertJoystick")) > minSensitivity
                        || Mathf.Abs(CrossPlatformInputManager.GetAxisRaw("HorizJoystick")) > minSensitivity
                        || Mathf.Abs(CrossPlatformInputManager.GetAxisRaw("ButtonJoystick")) > minSensitivity;

        // The joystick is tested first, so coming from the keyboard or from no source, a frame
        // with both devices over the threshold selects the joystick.
        if (!usingJoystick && joystickCheck)
        {
            usingKeyboard = false;
            usingJoystick = true;
            sourceChanged = true;
        }
        else if (!usingKeyboard && keyboardCheck)
        {
            usingJoystick = false;
            usingKeyboard = true;
            sourceChanged = true;
        }

        if (sourceChanged)
        {
            PanelManager.instance.SelectHintBox(usingJoystick);
        }
    }
}
