/*
 * Picks which level-select button starts selected and passes a chosen world and level to the game.
 * OnEnable uses the current unlocked level while the final level's stored value is not 2.
 * Otherwise it uses the last pair saved by LoadLevel, which writes both to PlayerPrefs, starts the
 * level and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonManager : MonoBehaviour {
	[System.Serializable]
	public class Levels
	{
		public Selectable[] levelButtons;
	}

	[SerializeField]
	private Selectable fallbackSelectable;
	[SerializeField]
	private Selectable tutorialSelectable;
	public Selectable defaultSelectable;
	public Image[] buttonPointer;
	public bool useCurrentLevelAsDefault;
	public Levels[] worlds;
	
	void Awake () {
		// The pointer icons stay hidden until a LevelLoadButton is hovered or selected.
		foreach (Image icon in buttonPointer)
			icon.enabled = false;
	}

	void OnEnable()
	{
		// World and level indices are 1-based, so both are shifted by one. For example, unlocked
		// world 2, level 3 selects worlds[1].levelButtons[2].
		if (useCurrentLevelAsDefault && PlayerPrefs.GetInt("World" + GameManager.instance.worlds.Length + "Level" + GameManager.instance.worlds[GameManager.instance.worlds.Length-1].levels.Length, 0) != 2)
			defaultSelectable = worlds[GameManager.instance.currentUnlockedWorld-1].levelButtons[GameManager.instance.currentUnlockedlevel-1];
		else
		{
			int lastWorld = PlayerPrefs.GetInt("lastSelectedWorld", 1);
			int lastLevel = PlayerPrefs.GetInt("lastSelectedLevel", 1);
			// World 1 level 0 is the tutorial, which has its own selectable rather than an entry
			// in levelButtons. On a first run both keys default to 1, which selects the first
			// level button.
			if (lastWorld == 1 && lastLevel == 0)
			{
				defaultSelectable = tutorialSelectable;
			}
			else
			{
				defaultSelectable = worlds[lastWorld-1].levelButtons[lastLevel-1];
			}
		}
			
	}

	public void LoadLevel(int world, int level)
	{
		LoadLevel(world, level, true);
	}

	public void LoadLevel(int world, int level, bool start)
	{
		PlayerPrefs.SetInt("lastSelectedWorld", world);
		PlayerPrefs.SetInt("lastSelectedLevel", level);
		GameManager.instance.PlayLevel(world, level);
		PanelManager.instance.CloseCurrent();
	}

    public void PlayButton()
    {
    }
}
