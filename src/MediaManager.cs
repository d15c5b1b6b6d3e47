/*
 * Keeps the unlocked and new flags of the media list in PlayerPrefs, under keys indexed by list
 * position. At start the list may be shuffled once, with the first numberOfFreeMedia items kept in
 * place. The stored order is then applied to the list and to the UI siblings, and each flag is
 * read back. On first run the free items are unlocked without a notification. Unlocking an item at
 * other times can open a notification panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MediaManager : MonoBehaviour {

	public enum MediaType {Image, Bio, Audio, Video};

	public List<MediaListItem> mediaItems;

	public int numberOfFreeMedia;

	private static MediaManager _instance;

	[SerializeField]
	private bool
		shuffleMediaList;

	public int
		currentItemID;

	public Animator 
		imagePanel,
		bioPanel,
		notificationPanel;
	
	public string
		imageSiteURL = "http://www.media-host.example/game/Media/Images/";

	public static MediaManager instance { 
		get {
		
			// Lazily finds the first MediaManager in the scene, and creates a new object carrying
			// one if none exists.
			if(Equals(_instance, null)) {
				
				Object[] objs = FindObjectsOfType(typeof(MediaManager));
				
				if(objs != null && objs.Length > 0) {
					_instance = objs[0] as MediaManager;
				}
			}
			
			if(Equals(_instance, null)) {
				
				GameObject go = new GameObject("MediaManager", typeof(MediaManager));
				_instance = go.GetComponent<MediaManager>();
			}
			
			return _instance;	
		}
	}


	// Use this for initialization
	void Start () {

		LoadFromPrefs();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UnlockItem(int itemID) {

		UnlockItem(itemID, true);
	}

	public void UnlockItem(int itemID, bool notification) {
		mediaItems[itemID].locked = false;
		PlayerPrefs.SetInt("MediaItem" + itemID, 1);
		mediaItems[itemID].newItem = true;
		PlayerPrefs.SetInt("MediaItemNew" + itemID, 1);

		if(notification) {
			PanelManager.instance.OpenPanel(notificationPanel);
			notificationPanel.GetComponent<MediaNotification>().SetInfo(itemID);
		}
	}

	private void LoadFromPrefs () {

		if(shuffleMediaList && !PlayerPrefs.HasKey("MediaListShuffled")) {
		
			RandomizeMediaItems();
		}

		SetItemOrder();

		for(int i = 0; i < mediaItems.Count; i++) { 
			// Free items with no stored flag are unlocked without a notification. All other items
			// read their stored flags, where an absent key means locked and new.
			if(i < numberOfFreeMedia && !PlayerPrefs.HasKey("MediaItem" + i)) {

				UnlockItem(i, false);
			}
			else {
				mediaItems[i].locked = PlayerPrefs.GetInt("MediaItem" + i, 0) == 0;
				mediaItems[i].newItem = PlayerPrefs.GetInt("MediaItemNew" + i, 1) == 1;
			}
		}
	}

	private void RandomizeMediaItems() {

		int[] itemOrder = new int[mediaItems.Count];
		
		for(int i = 0; i < numberOfFreeMedia; i++) {
			itemOrder[i] = i;
		}
			
		// Positions from numberOfFreeMedia on are shuffled by random swaps, with rand in
		// [numberOfFreeMedia, i). This assumes at least one item beyond the free ones. Example
		// with 2 free items out of 5: the array starts as [0,1,2]. At i = 3, rand must be 2,
		// giving [0,1,3,2]. At i = 4, rand 2 gives [0,1,4,2,3].
		itemOrder[numberOfFreeMedia] = numberOfFreeMedia;
		
		for(int i = numberOfFreeMedia+1; i < itemOrder.Length; i++) {
			
			int rand = UnityEngine.Random.Range(numberOfFreeMedia, i);
			
			itemOrder[i] = itemOrder[rand];
			itemOrder[rand] = i;
		}

		for(int i = 0; i < itemOrder.Length; i++) {
			PlayerPrefs.SetInt("MediaItemIndex" + i, itemOrder[i]);
		}

		// list was properly shuffled
			PlayerPrefs.SetInt("MediaListShuffled", 0);
	}

	private void SetItemOrder() {

		List<MediaListItem> defaultMediaItems = new List<MediaListItem>(mediaItems);

		for(int i = 0; i < mediaItems.Count; i++) { 
				
			// Reads from a copy so that items already moved are not read again. An item with no
			// stored index keeps its place.
			mediaItems[i] = defaultMediaItems[PlayerPrefs.GetInt("MediaItemIndex" + i, i)];
			mediaItems[i].transform.SetSiblingIndex(i);
		}
	}

	public void UnlockAll() {
		for(int i = 0; i < mediaItems.Count; i++) { 

			if(mediaItems[i].locked)
				UnlockItem(i, false);
		}
	}

	public void ClearPrefs() {
		
		for(int i = 0; i < mediaItems.Count; i++) {
			mediaItems[i].locked = true;
			PlayerPrefs.DeleteKey("MediaItem" + i);
			PlayerPrefs.DeleteKey("MediaItemNew" + i);
		}
		
		// Removing the shuffled flag makes the next load reshuffle when shuffling is enabled.
		PlayerPrefs.DeleteKey("MediaListShuffled");
	}
}
