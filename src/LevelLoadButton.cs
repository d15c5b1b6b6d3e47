/*
 * Each level-select button unlocks itself from the game's progress and, on hover or selection,
 * shows the level outline, the info label and the avatar pointer. LoadLevel starts the button's
 * world and level. The pointer images are copied from the parent LevelButtonManager in Awake.
 * Without a manager, the button still loads the level directly but shows no pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelLoadButton : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler, ISelectHandler
{
	[SerializeField]
	private int world;
	[SerializeField]
	private int level;

	private Button button;

	[SerializeField]
	private SetLevelOutline levelOutline;
	private bool mouseOver;
	private Image[] buttonPointer;
	[SerializeField]
	private Vector2 pointerOffset;
	[SerializeField]
	private LevelLabel levelLabel;
	private LevelButtonManager levelButtonManager;

	void Awake()
	{
		button = gameObject.GetComponent<Button>();
		// Every button starts locked; OnEnable sets it from the progress each time the menu opens.
		button.interactable = false;

		if (levelOutline == null)
			levelOutline = GetComponentInParent<SetLevelOutline>();

		levelButtonManager = GetComponentInParent<LevelButtonManager>();
		if (levelButtonManager != null)
		{
			buttonPointer = new Image[levelButtonManager.buttonPointer.Length];
			for (int i = 0; i < buttonPointer.Length; i++)
			{
				buttonPointer[i] = levelButtonManager.buttonPointer[i];
			}
		}
	}

	void OnEnable()
	{
		// Every level of an earlier world is open, while in the current unlocked world only levels
		// up to currentUnlockedlevel are. With world 2 level 3 unlocked, 1-5 and 2-3 are
		// interactable and 2-4 is not.
		button.interactable = world < GameManager.instance.currentUnlockedWorld ||
		    (world == GameManager.instance.currentUnlockedWorld && level <= GameManager.instance.currentUnlockedlevel);
	}
	
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (levelOutline != null)
			levelOutline.Show();
		SetButtonPointer(true);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (levelOutline != null)
			levelOutline.Hide();

		SetButtonPointer(false);
	}

	public void OnSelect(BaseEventData eventData)
	{
		SetButtonPointer(true);
	}

	public void LoadLevel()
	{
		if (levelButtonManager != null)
		    levelButtonManager.LoadLevel(world, level);
		else
		{
			GameManager.instance.PlayLevel(world, level);
			PanelManager.instance.CloseCurrent();
		}
	}

	void SetButtonPointer(bool show)
	{
		if (levelLabel != null)
			levelLabel.Show(show, world, level, !button.interactable);
		
		if (buttonPointer != null)
		{
			// Index 1 is the female avatar's pointer and index 0 the other one. The unused pointer
			// is always hidden, and the used one is placed at this button's position plus
			// pointerOffset.
			buttonPointer[GameOptions.instance.femaleAvatar ? 1 : 0].enabled = show;
			buttonPointer[GameOptions.instance.femaleAvatar ? 0 : 1].enabled = false;

			buttonPointer[GameOptions.instance.femaleAvatar ? 1 : 0].transform.position = new Vector3(transform.position.x + pointerOffset.x, transform.position.y + pointerOffset.y, transform.position.z);
		}
	}
}
