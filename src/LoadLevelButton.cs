/*
 * A main-menu button that is shown only once the PlayerPrefs key World1Level1 exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadLevelButton : MainMenuButton 
{
	public override void SetStatus()
	{
		base.SetStatus();
		
		gameObject.SetActive(PlayerPrefs.HasKey("World1Level1"));
	}
}
