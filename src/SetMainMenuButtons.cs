/*
 * Each time this object is enabled, it has every listed main-menu button refresh its status, such
 * as whether it is shown.
 */
using UnityEngine;

public class SetMainMenuButtons : MonoBehaviour {
    [SerializeField]
    private MainMenuButton[] buttons;

    void OnEnable() {
        foreach(MainMenuButton button in buttons) {
            button.SetStatus();
        }
    }
}
