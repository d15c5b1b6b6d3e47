// Small replacement for Unity Standard Assets' CrossPlatformInput: virtual axes and buttons set by the game, over UnityEngine.Input.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private class VirtualButton
        {
            public bool held;
            public int downFrame = -1;
            public int upFrame = -1;
        }

        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        // A set axis wins while it is not zero, so keyboard and joystick still work once a touch has let go.
        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) && value != 0f ? value : Input.GetAxis(name);
        }

        public static float GetAxisRaw(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) && value != 0f ? value : Input.GetAxisRaw(name);
        }

        public static bool GetButton(string name)
        {
            VirtualButton button;
            return buttons.TryGetValue(name, out button) && button.held || Input.GetButton(name);
        }

        // A press or release set in one frame is seen for the whole of the next, like a key's, so every
        // reader sees it once whether its Update runs before or after the one that set it.
        public static bool GetButtonDown(string name)
        {
            VirtualButton button;
            return buttons.TryGetValue(name, out button) && button.downFrame == Time.frameCount - 1 || Input.GetButtonDown(name);
        }

        public static bool GetButtonUp(string name)
        {
            VirtualButton button;
            return buttons.TryGetValue(name, out button) && button.upFrame == Time.frameCount - 1 || Input.GetButtonUp(name);
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        // Held at once, until SetButtonUp.
        public static void SetButtonDown(string name)
        {
            VirtualButton button = Button(name);
            if (!button.held)
            {
                button.held = true;
                button.downFrame = Time.frameCount;
            }
        }

        public static void SetButtonUp(string name)
        {
            VirtualButton button = Button(name);
            if (button.held)
            {
                button.held = false;
                button.upFrame = Time.frameCount;
            }
        }

        private static VirtualButton Button(string name)
        {
            VirtualButton button;
            if (!buttons.TryGetValue(name, out button))
            {
                button = new VirtualButton();
                buttons[name] = button;
            }
            return button;
        }

        internal static void ResetStatics()
        {
            axes.Clear();
            buttons.Clear();
        }
    }
}
