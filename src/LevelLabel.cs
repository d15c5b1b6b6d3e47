/*
 * Fills the level info panel shown while a level button is hovered or selected. It shows the world
 * name, level number, lock notice, stars, high score and best time. The saved values are read from
 * PlayerPrefs keys built from the world and level numbers. Hide is Show with show false, which
 * turns every part off.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLabel : MonoBehaviour
{
	[SerializeField]
	private Text worldLabel;
	[SerializeField]
	private string[] worldNames;
	[SerializeField]
	private Text headerLabel;
	[SerializeField]
	private LayoutElement levelNameSpacer;
	[SerializeField]
	private Text numberLabel;
	[SerializeField]
	private Text lockedLabel;
	[SerializeField]
	private VerticalLayoutGroup highScoregroup;
	[SerializeField]
	private Text highScoreLabel;
	[SerializeField]
	private VerticalLayoutGroup bestTimeGroup;
	[SerializeField]
	private Text bestTimeLabel;
	[SerializeField]
	private StarDisplay stars;
	[SerializeField]
	private string notAvailableString = "N/A";

	void Awake()
	{
		Hide();
	}

	public void Hide()
	{
		Show(false, 1, 1, false);
	}

	public void Show(bool show, int world, int level, bool locked)
	{
		// Level 0 is the tutorial. The world name, header and spacer are hidden, and the number
		// text shows the localized Tutorial string instead of a form such as 2 - 3.
		if (show && level == 0)
		{
			worldLabel.enabled = false;
			headerLabel.enabled = false;
			levelNameSpacer.enabled = false;
			numberLabel.text = I2.Loc.ScriptLocalization.Get("Tutorial");
		}
		else
		{
			worldLabel.enabled = show;
			// worldNames is indexed with world-1 even while hiding, which is why Hide passes world
			// 1.
			worldLabel.text = I2.Loc.ScriptLocalization.Get(worldNames[world-1]);
			headerLabel.enabled = show;
			levelNameSpacer.enabled = show;
			numberLabel.text = world + " - " + level;
		}

		numberLabel.enabled = show;
		lockedLabel.gameObject.SetActive(show && locked);
		
		stars.HideAll();
		stars.gameObject.SetActive(show);
		if (show)
			stars.ShowNow(PlayerPrefs.GetInt("world" + world + "level" + level + "stars", 0));
		
		highScoregroup.gameObject.SetActive(show && !locked);
		// Text is written only when the group is actually active in the hierarchy. A level with no
		// saved key shows notAvailableString.
		if (highScoregroup.gameObject.activeInHierarchy)
			highScoreLabel.text = PlayerPrefs.HasKey("world" + world + "level" + level + "score") ? PlayerPrefs.GetInt("world" + world + "level" + level + "score").ToString("N0") : notAvailableString;
			
			
		bestTimeGroup.gameObject.SetActive(show && !locked);
		if (bestTimeGroup.gameObject.activeInHierarchy)
			bestTimeLabel.text = PlayerPrefs.HasKey("world" + world + "level" + level + "besttime") ? StringUtils.TimeFormat(PlayerPrefs.GetFloat("world" + world + "level" + level + "besttime")) : notAvailableString;
	}
}
