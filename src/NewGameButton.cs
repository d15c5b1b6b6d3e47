/*
 * Shows this new-game button only while the saved "Tutorial" value is missing or below 2.
 */
using UnityEngine;

public class NewGameButton : MainMenuButton {
    public override void SetStatus() {
        base.SetStatus();
        gameObject.SetActive(!PlayerPrefs.HasKey("Tutorial") || PlayerPrefs.GetInt("Tutorial") < 2);
    }
}
