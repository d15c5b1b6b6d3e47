/*
 * A timed pop-up that announces a media item by its list index: SetInfo fills in the localized
 * name and thumbnail. Enabling it starts a countdown of timeToShow seconds that closes the current
 * panel. A Back press or an OpenMedia call inside that window cancels the countdown and opens the
 * item directly. Disabling it resets the thumbnail and the wait image for the next use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections;

public class MediaNotification : MonoBehaviour{
	[SerializeField]
	private Text mediaName;
	[SerializeField]
	private Image displayedThumbnail;
	[SerializeField]
	private Image pleaseWaitImage;
	/// <summary>
	/// The thumbnail's color before any item is shown; it is restored on disable.
	/// </summary>
	private Color emptyImageColor;
	private int mediaID;
	[SerializeField]
	private float timeToShow = 4f;
	private bool listenForInput;
    [SerializeField]
    private Button mobileButton;

	private void Awake(){
		emptyImageColor = displayedThumbnail.color;
		mobileButton.enabled = false;
	}

	public void SetInfo(int idNumber){
		mediaID = idNumber;
		mediaName.text = I2.Loc.ScriptLocalization.Get(MediaManager.instance.mediaItems[mediaID].mediaType == MediaManager.MediaType.Bio ? "Media/Bio Name/Bio Name " + MediaManager.instance.mediaItems[mediaID].ID : "Media/Media Name/Media Name " + MediaManager.instance.mediaItems[mediaID].ID);
		displayedThumbnail.sprite = MediaManager.instance.mediaItems[mediaID].thumbnailSource;
		displayedThumbnail.color = Color.white;
		pleaseWaitImage.enabled = false;
	}

	private IEnumerator DelayedClose(){
		yield return new WaitForSeconds(timeToShow);
		// After the timeout, a late Back press no longer opens the item.
		listenForInput = false;
		PanelManager.instance.CloseCurrent();
	}

	private void Update(){
		if(listenForInput && CrossPlatformInputManager.GetButtonDown("Back")){
			OpenMedia();
		}
	}

	public void OpenMedia(){
		listenForInput = false;
		// Stopped by name, matching the string-started coroutine, so the auto-close cannot fire
		// after the item is opened.
		StopCoroutine("DelayedClose");
		// Passing true takes the direct path, which pauses time and locks controls.
		MediaManager.instance.mediaItems[mediaID].ViewMedia(mediaID, true);
	}

	private void OnEnable(){
		listenForInput = true;
		StartCoroutine("DelayedClose");
	}

	private void OnDisable(){
		pleaseWaitImage.enabled = true;
		displayedThumbnail.sprite = null;
		displayedThumbnail.color = emptyImageColor;
		listenForInput = false;
		StopCoroutine("DelayedClose");
	}
}
