/*
 * A gallery entry for one media item that shows its localized name, thumbnail and "new" star, or
 * placeholder text and a lock icon while locked. Pointer hover and UI selection fill three infobox
 * texts with its name, its date or community line, and its description, and pointer exit or
 * deselect blanks them. ViewMedia marks the item as seen in PlayerPrefs and stores its list index
 * as the manager's current item. It then opens the bio or image panel, or refreshes that panel if
 * it is already open, and opening directly also pauses time and locks controls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MediaListItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler {
	public MediaManager.MediaType mediaType;
	public int ID;
	public string date;
	public string community;
	public string trade;
	public string[] sites;
	public string appearsInEpisode;
	public bool locked = false;
	public bool newItem = false;

	public string mediaFileName;
	public Sprite thumbnailSource;
	[SerializeField]
	private Sprite lockIcon;
	[SerializeField]
	private Text label;
	[SerializeField]
	private Image mediaThumbnail;
	[SerializeField]
	private Image newStar;

	[SerializeField]
	private Text infoboxName;
	[SerializeField]
	private Text infoboxDate;
	[SerializeField]
	private Text infoboxDescription;
	[SerializeField]
	private string lockedNameString;
    [SerializeField]
    private string lockedDescriptionString;
    [SerializeField]
    private string lockedBioDescriptionString;

	void Start(){
		RedrawItem();
	}

	public void OnEnable () {
		RedrawItem();
	}

	public void OnPointerEnter(PointerEventData eventData) {
		SetInfobox();
	}

	public void OnPointerExit(PointerEventData eventData) {
		ClearInfobox();
	}

	public void OnSelect(BaseEventData eventData) {
		SetInfobox();
	}

	public void OnDeselect(BaseEventData eventData) {
		ClearInfobox();
	}

	private void RedrawItem(){
		// Locked items hide their name; bios and other media read separate localization key sets
		// built from ID, e.g. a bio with ID 3 uses "Media/Bio Name/Bio Name 3".
		label.text = locked ? "??????" :  mediaType == MediaManager.MediaType.Bio ? I2.Loc.ScriptLocalization.Get("Media/Bio Name/Bio Name " + ID) : I2.Loc.ScriptLocalization.Get("Media/Media Name/Media Name " + ID);
		mediaThumbnail.sprite = locked ? lockIcon : thumbnailSource;
		// The star shows only for unlocked items still flagged as new.
		newStar.enabled = locked ? false : newItem;
	}

	private void SetInfobox(){
		SetInfobox(true);
	}

	private void ClearInfobox(){
		SetInfobox(false);
	}

	private void SetInfobox(bool show){
		// Redraws first so the entry itself reflects the current locked and new state before the
		// infobox is filled.
		RedrawItem();
		infoboxName.text = show ? locked ? I2.Loc.ScriptLocalization.Get("Locked") : mediaType == MediaManager.MediaType.Bio ? I2.Loc.ScriptLocalization.Get("Media/Bio Name/Bio Name " + ID) : I2.Loc.ScriptLocalization.Get("Media/Media Name/Media Name " + ID) : string.Empty;
		// For bios the date box shows a localized line keyed by community instead of the date
		// field.
		infoboxDate.text = show ? locked ? "????" : mediaType == MediaManager.MediaType.Bio ? I2.Loc.ScriptLocalization.Get("Media/Bio Misc/" + community) : date : string.Empty;
		infoboxDescription.text = show ? locked ? I2.Loc.ScriptLocalization.Get("Locked Description String") : mediaType == MediaManager.MediaType.Bio ? I2.Loc.ScriptLocalization.Get("Media/Bio Description/Bio Description " + ID) : I2.Loc.ScriptLocalization.Get("Media/Media Description/Media Description " + ID): string.Empty;
	}

	public void ViewMedia(){
		// Uses this entry's position in the manager's list as its media ID, so that list order
		// drives the PlayerPrefs keys and the panel navigation; IndexOf gives -1 if the entry is
		// not in the list.
		ViewMedia(MediaManager.instance.mediaItems.IndexOf(this), false);
	}

	public void ViewMedia(int mediaID, bool direct){
		if(locked){return;}

		if(newItem){
			newItem = false;
			// Persists the seen state under a key built from the list index, e.g. index 4 writes
			// "MediaItemNew4" = 0.
			PlayerPrefs.SetInt("MediaItemNew" + mediaID, 0);
			if(!direct){
				RedrawItem();
			}
		}

		// The panels read currentItemID in SetInfo, so it must be set before the panel is opened
		// or refreshed.
		MediaManager.instance.currentItemID = mediaID;
		Animator panelToOpen = PanelManager.instance.CurrentPanel;
		// Every type other than Bio, including Image, goes to the image panel.
		switch(mediaType){
			case MediaManager.MediaType.Bio:
				panelToOpen = MediaManager.instance.bioPanel;
				break;
			case MediaManager.MediaType.Image:
			default:
				panelToOpen = MediaManager.instance.imagePanel;
				break;
		}
		// OpenPanel returns early for the panel that is already open, so in that case the open
		// panel's content is refreshed instead.
		if(PanelManager.instance.CurrentPanel != panelToOpen){
			PanelManager.instance.OpenPanel(panelToOpen);
		}else{
			PanelManager.instance.CurrentPanel.GetComponent<MediaPanel>().SetInfo();
		}

		// Direct opening pauses game time and hands control to the cursor and UI.
		if(direct){
			Time.timeScale = 0f;
			GameManager.instance.canShowCursor = true;
			GameManager.instance.LockControls(true, true);
		}

		// Runs after the panel switch, so CurrentPanel is the media panel; its back button keeps
		// the direct flag, which MediaPanel passes on when stepping between items.
		BackButton backButton = PanelManager.instance.CurrentPanel.GetComponent<BackButton>();
		backButton.directAccess = direct;
	}
}
