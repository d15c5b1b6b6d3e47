/*
 * Keeps one open UI panel (an Animator) at a time, using the scene's PanelManager or creating one
 * on first access. OpenPanel activates the new panel, brings it to the front and closes the
 * previous one. It then sets the "Open" parameter and selects the panel's first usable control.
 * CloseCurrent restores the earlier selection and deactivates the panel. Update reselects on
 * keyboard or joystick axis input and clears the selection while the pointer is over UI without a
 * joystick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelManager : MonoBehaviour {
	 const string k_OpenTransitionName = "Open";
	 const string k_ClosedStateName = "Closed";

	private static PanelManager _instance = null;
	public static PanelManager instance{
		get{
			if(_instance == null){
				var objects = FindObjectsOfType(typeof(PanelManager));

				if (objects != null && objects.Length > 0)
					_instance = objects[0] as PanelManager;
			}
			if (_instance == null){
				// If the scene has none, a new object is created to hold one.
				GameObject singleton = new GameObject ("MenuManager", typeof (PanelManager));
				_instance = singleton.GetComponent<PanelManager>();
			}
			return _instance;
		}
	}

	public Animator initiallyOpen;

	public Animator mainMenu;

	public Animator creditsScreen;

	public Animator passwordScreen;

	public InventoryBox inventoryBox;

	public Canvas fpsCanvas;

	int m_OpenParameterId;
	Animator m_Open;
	GameObject m_PreviouslySelected;

	public Animator lastPanel;

	InputSourceDetection sourceDetection;

	public Animator CurrentPanel{
		get { return m_Open; }
	}

	void Start(){
		sourceDetection = HUDManager.instance.GetComponent<InputSourceDetection>();
	}

	public void OnEnable(){
		// The parameter hash is cached before the initial panel opens, because OpenPanel and
		// CloseCurrent both use it.
		m_OpenParameterId = Animator.StringToHash (k_OpenTransitionName);

		if (initiallyOpen == null)
			return;

		OpenPanel(initiallyOpen);
	}

	public void OpenPanel(Animator anim){
		if (m_Open == anim)
			return;

		if(m_Open != null){
			// Hint boxes of the outgoing panel are hidden before the switch.
			GameHintBoxSetter _prevHintBoxSetter = m_Open.GetComponent<GameHintBoxSetter>();
			if(_prevHintBoxSetter != null){
				_prevHintBoxSetter.HideAll();
			}
		}
		anim.gameObject.SetActive(true);

		// Captured before CloseCurrent restores the older selection; this becomes what is
		// reselected when the new panel closes.
		var go = EventSystem.current.currentSelectedGameObject;
		// The last sibling draws on top of the other panels.
		anim.transform.SetAsLastSibling();

		CloseCurrent();

		m_PreviouslySelected = go;
		m_Open = anim;

		m_Open.SetBool(m_OpenParameterId, true);

		FindFirstSelectableInOpenPanel();
	}

	public void FindFirstSelectableInOpenPanel(){
		GameObject go = FindFirstEnabledSelectable (m_Open.gameObject);

		SetSelected(go);
	}

	void Update(){
		if (m_Open == null){
			return;
		}
		// With nothing selected, an axis push beyond 0.25 selects the panel's first control again.
		if (EventSystem.current.currentSelectedGameObject == null) {
			if (Mathf.Abs (Input.GetAxisRaw ("Vertical")) > 0.25f || Mathf.Abs (Input.GetAxisRaw ("Horizontal")) > 0.25f) {
				FindFirstSelectableInOpenPanel ();
			}
		}
		if(EventSystem.current.IsPointerOverGameObject() && !sourceDetection.usingJoystick){
			SetSelected(null);
		}
	}

	static GameObject FindFirstEnabledSelectable (GameObject gameObject){
		GameObject go = null;
		// A LevelButtonManager's default wins; otherwise the first active, interactable Selectable
		// among the children is used, skipping cheat buttons when cheats are on, and null is
		// returned if none qualifies.
		var buttonManager = gameObject.GetComponent<LevelButtonManager>();
		if(buttonManager != null){
			go = buttonManager.defaultSelectable.gameObject;
		}else{
			var selectables = gameObject.GetComponentsInChildren<Selectable>(true);
			foreach (var selectable in selectables) {
				CheatButton cheatButton = null;
				if(GameManager.instance.useCheats){
					cheatButton = selectable.GetComponent<CheatButton>();
				}
				if (selectable.IsActive () && selectable.IsInteractable () && cheatButton == null) {
					go = selectable.gameObject;
					break;
				}
			}
		}

		return go;
	}

	public void CloseCurrent(){
		if (m_Open == null)
			return;

		lastPanel = m_Open;
		m_Open.SetBool(m_OpenParameterId, false);
		SetSelected(m_PreviouslySelected);
		// Deactivated at once, without waiting for a closing animation.
		m_Open.gameObject.SetActive(false);
		m_Open = null;
	}

	public void SelectHintBox(bool usingJoystick){
		// With no panel open, hint selection goes to the HUD's skip hint and to any level object
		// that handles SelectHintBox.
		if(m_Open == null){
			HUDManager.instance.SetSkipMessageHint(usingJoystick);
			if(GameManager.instance.level != null){
				GameManager.instance.level.gameObject.BroadcastMessage("SelectHintBox", usingJoystick, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		GameHintBoxSetter _hintBoxSetter = m_Open.GetComponent<GameHintBoxSetter>();
		if(_hintBoxSetter != null){
			_hintBoxSetter.SelectHintBox(usingJoystick);
		}
	}

	/// <summary>
	/// Loops until the animator sits in the Closed state outside a transition, or until Open is set
	/// true again, and deactivates only in the first case.
	/// </summary>
	IEnumerator DisablePanelDelayed(Animator anim){
		bool closedStateReached = false;
		bool wantToClose = true;
		while (!closedStateReached && wantToClose){
			if (!anim.IsInTransition(0))
				closedStateReached = anim.GetCurrentAnimatorStateInfo(0).IsName(k_ClosedStateName);

			wantToClose = !anim.GetBool(m_OpenParameterId);

			yield return new WaitForEndOfFrame();
		}

		if (wantToClose)
			anim.gameObject.SetActive(false);
	}

	private void SetSelected(GameObject go){
		// Panels tagged "DontSelectUIElement" leave the EventSystem selection unchanged.
		if(m_Open.tag == "DontSelectUIElement"){
			return;
		}
		EventSystem.current.SetSelectedGameObject(go);
	}
}
