/*
 * Flips the enabled state of every listed script each time key, F3 by default, is pressed.
 */
using UnityEngine;

public class DisableScript : MonoBehaviour
{
    public MonoBehaviour[] scripts;
    public KeyCode key = KeyCode.F3;

    void Update()
    {
        if (Input.GetKeyDown(key))
        {
            foreach (MonoBehaviour script in scripts)
                script.enabled = !script.enabled;
        }
    }
}
