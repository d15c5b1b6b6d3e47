using UnityEngine;

//Script for collectible camera objects that unlock the player a corresponding camera in the game
public class CameraCollectible : BaseCollectible
{
    //Determine the ID of the item in the media manager & the result image to display
    [SerializeField] private int mediaID;

    public override void Start()
    {
        base.Start();
        CheckIfLocked();
    }

    //When initialized & reset, check whether we should be showing this object or not (e.g. if collected)
    private void CheckIfLocked()
    {
        // The index is offset by numberOfFreeMedia, so mediaID counts only media after the free
        // ones.
        if (!MediaManager.instance.mediaItems[mediaID + MediaManager.instance.numberOfFreeMedia].locked)
        {
            // An item that is already unlocked is hidden from the start and stays hidden after
            // each reset.
            spriteRenderer.enabled = false;
            trigger.enabled = false;
        }
    }

    //When the player collides with this item, disable this item and reveal it in the collection
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
        {
            return;
        }

        base.OnTriggerEnter2D(other);
        MediaManager.instance.UnlockItem(mediaID + MediaManager.instance.numberOfFreeMedia);
    }

    //Reset collider and spriteRenderer components of this camera item that has been collected
    public override void LevelReset()
    {
        base.LevelReset();
        CheckIfLocked();
    }
}
