/*
 * A main-menu button whose base SetStatus does nothing; LoadLevelButton overrides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButton : MonoBehaviour {
	
	public virtual void SetStatus()
	{
	}
}
