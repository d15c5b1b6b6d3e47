using UnityEngine;

public class ContinueButton : MainMenuButton
{
    public override void SetStatus()
    {
        base.SetStatus();

        // is there a save file with a continue point and has the player not beaten the game
        gameObject.SetActive(PlayerPrefs.HasKey("World1Level1") && 
                             !(PlayerPrefs.GetInt("World" + GameManager.instance.worlds.Length + "Level" + GameManager.instance.worlds[GameManager.instance.worlds.Length - 1].levels.Length, 0) == 2));
    }
}
