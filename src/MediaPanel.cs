/*
 * A full-screen viewer for the media item at MediaManager's current index. SetInfo writes a title
 * such as "Media Label 3/12" and the localized name, date or community line and description, then
 * loads the image texture from Resources and shows it. Horizontal input steps to the next or
 * previous unlocked item through a coroutine that wraps around the list and hands off to that
 * item's ViewMedia. Upward vertical input triggers the back button. All navigation input is
 * ignored for minimumNavigationTime real seconds after the panel is enabled and after each step.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class MediaPanel : MonoBehaviour{
	[SerializeField]
	private Text[] infoboxName;
	[SerializeField]
	private Text[] infoboxDate;
	[SerializeField]
	private Text infoboxDescription;
	[SerializeField]
	private Text screenTitle;
	[SerializeField]
	private Image displayedImage;
	[SerializeField]
	private Image pleaseWaitImage;
	private Sprite imageToShow;
	private Color emptyImageColor;
	private WWW www;
	private BackButton backButton;
	/// <summary>
	/// Measured in unscaled real time, so the cooldown still runs when ViewMedia has set timeScale
	/// to 0.
	/// </summary>
	private float nextAllowedNavigationTime;
	[SerializeField]
	private float minimumNavigationTime = 1f;

	public virtual void Start(){
		backButton = GetComponent<BackButton>();
		emptyImageColor = displayedImage.color;
	}

	public virtual void OnEnable(){
		nextAllowedNavigationTime = Time.realtimeSinceStartup + minimumNavigationTime;
		// Only a plain MediaPanel fills itself on enable; subclasses skip this call.
		if(!GetType().IsSubclassOf(typeof(MediaPanel))){
			SetInfo();
		}
	}

	public virtual void OnDisable(){
		// Stops a pending item search so it cannot act after the panel is hidden, then puts the
		// display back into its waiting state.
		StopAllCoroutines();
		pleaseWaitImage.enabled = true;
		displayedImage.sprite = null;
		displayedImage.color = emptyImageColor;
		imageToShow = null;
	}

	public virtual void SetInfo(){
		// The title uses a 1-based position, e.g. currentItemID 2 with 12 items gives "3/12".
		screenTitle.text = I2.Loc.ScriptLocalization.Get("Media Label") + " " + (MediaManager.instance.currentItemID + 1).ToString() + "/" + MediaManager.instance.mediaItems.Count + "</size>";

		// Builds the same key shape as MediaListItem, e.g. a non-bio item with ID 7 gives
		// "Media/Media Name/Media Name 7".
		string mediaNameString = "Media/" + (MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].mediaType == MediaManager.MediaType.Bio ? "Bio" : "Media") + " Name/" +
			(MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].mediaType == MediaManager.MediaType.Bio ? "Bio" : "Media") + " Name " + MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].ID;

		string mediaDescriptionString = "Media/" + (MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].mediaType == MediaManager.MediaType.Bio ? "Bio" : "Media") + " Description/" +
			(MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].mediaType == MediaManager.MediaType.Bio ? "Bio" : "Media") + " Description " + MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].ID;

		foreach(Text nameBox in infoboxName){
			nameBox.text = I2.Loc.ScriptLocalization.Get(mediaNameString);
		}
		foreach(Text dateText in infoboxDate){
			dateText.text = MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].mediaType == MediaManager.MediaType.Bio ? I2.Loc.ScriptLocalization.Get("Media/Bio Misc/" + MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].community) : MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].date;
		}
		infoboxDescription.text = I2.Loc.ScriptLocalization.Get(mediaDescriptionString);

        // Expects a texture asset under Resources/Media named by mediaFileName; the sprite covers
        // the whole texture with a centered pivot.
        Texture2D imageTexture = Resources.Load("Media/" + MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].mediaFileName) as Texture2D;
        imageToShow = Sprite.Create(imageTexture, new Rect(0f, 0f, imageTexture.width, imageTexture.height), new Vector2(0.5f, 0.5f));
        displayedImage.sprite = imageToShow;
        displayedImage.color = Color.white;
        pleaseWaitImage.enabled = false;
    }
    
	public virtual void ViewNext(){
		ViewMedia(1);
	}

	public virtual void ViewPrevious(){
		ViewMedia(-1);
	}

	public virtual void ViewMedia(int indexIncrement){
		// A zero step would never move off the current item, so it is ignored.
		if(indexIncrement == 0){return;}
		// Restarting the cooldown here stops a held axis from starting a new search on every
		// frame.
		nextAllowedNavigationTime = Time.realtimeSinceStartup + minimumNavigationTime;
		StartCoroutine(FindValidMedia(indexIncrement));
	}

	private IEnumerator FindValidMedia(int indexIncrement){
		bool foundMedia = false;
		// Wrap example with 5 items: index 4 plus 1 gives 5, which becomes 0; index 0 minus 1
		// gives -1, which becomes 4.
		int newID = MediaManager.instance.currentItemID + indexIncrement;
		while(!foundMedia){
			if(newID == MediaManager.instance.mediaItems.Count){
				newID = 0;
			}else if(newID < 0){
				newID = MediaManager.instance.mediaItems.Count - 1;
			}

			// Locked items are skipped by moving on in the same direction; if every other item is
			// locked, the search comes back to the current unlocked item and nothing changes.
			if(!MediaManager.instance.mediaItems[newID].locked){
				foundMedia = true;
			}else{
				newID += indexIncrement;
			}

			// Checks one candidate per frame.
			yield return new WaitForEndOfFrame();
		}

		// Clears the old sprite and unloads unused assets before the next item loads its texture.
		if(newID != MediaManager.instance.currentItemID){
			Resources.UnloadUnusedAssets();
			pleaseWaitImage.enabled = true;
			displayedImage.sprite = null;
			displayedImage.color = emptyImageColor;
			imageToShow = null;
			// Keeps the direct-access mode the viewer was opened in.
			MediaManager.instance.mediaItems[newID].ViewMedia(newID, backButton.directAccess);
		}
	}

	void Update(){
		if(Time.realtimeSinceStartup < nextAllowedNavigationTime){return;}

		// Checked in order, so only one action fires per frame: up goes back, right steps forward,
		// left steps back.
		if(CrossPlatformInputManager.GetAxisRaw("Vertical") > 0f){
			backButton.Back();
		}else if(CrossPlatformInputManager.GetAxisRaw("Horizontal") > 0f){
			ViewNext();
		}else if(CrossPlatformInputManager.GetAxisRaw("Horizontal") < 0f){
			ViewPrevious();
		}
	}

	/// <summary>
	/// Downloads an image from a URL, counting elapsed time from Time.deltaTime up to 20 seconds;
	/// on an error or timeout it logs and stops, otherwise it shows the texture as a centered
	/// sprite.
	/// </summary>
	private IEnumerator LoadImage(string imageURL){
		www = new WWW(imageURL);
		float elapsedLoadTime = 0f;
		while(!www.isDone){
			elapsedLoadTime += Time.deltaTime;
			if(elapsedLoadTime >= 20f){
				break;
			}
			yield return null;
		}

		if(!www.isDone || !string.IsNullOrEmpty(www.error)){
			Debug.LogError("Loading image at " + imageURL + " falied.");

			if(!string.IsNullOrEmpty(www.error)){
				Debug.LogError("Error: " + www.error);
			}else{
				Debug.LogError("Download took longer than 20 seconds.");
			}
			yield break;
		}

		if(www.texture != null){
			imageToShow = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		}else{
			Debug.LogError("No image found!");
			yield return null;
		}

		displayedImage.sprite = imageToShow;
		displayedImage.color = Color.white;
		pleaseWaitImage.enabled = false;
	}
}
