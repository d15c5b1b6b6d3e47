/*
 * Takes a required count of one misc item from the player across trigger entries, tracking the
 * total in itemsReceived. Once the count is met, it shows a checkmark, toggles the linked
 * PlatformSwitch, and grants a one-time time bonus and media unlock.
 */
using UnityEngine;

public class OtherWorker : MonoBehaviour {

    [SerializeField]
    int requireItem;

    int itemsReceived;

    [SerializeField]
    int itemID;

    DialogBubble dialogBubble;

    Collider2D dialogTrigger;

    AudioSource audioSource;

    public PlatformSwitch platformSwitch;

    bool mediaUnlocked;

    [SerializeField]
    int mediaID = -1;

    [SerializeField]
    int timeBonus;

    bool timeBonusGiven;

    // Use this for initialization
    void Start() {
        dialogBubble = GetComponent<DialogBubble>();
        dialogBubble.LoadInfo(itemID, requireItem);

        dialogTrigger = GetComponent<Collider2D>();

        // A worker needing nothing is never triggered.
        if (requireItem == 0) {
            dialogTrigger.enabled = false;
        }

        audioSource = GetComponent<AudioSource>();

        if (platformSwitch != null) {
            // The switch's own collider is disabled, so the switch is toggled from this script
            // instead.
            platformSwitch.GetComponent<Collider2D>().enabled = false;
        }

        if (mediaID >= 0) {
            // Media indices are offset by the count of free media entries.
            mediaUnlocked = !MediaManager.instance.mediaItems[mediaID + MediaManager.instance.numberOfFreeMedia].locked;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player" && !other.GetComponent<Rigidbody2D>().isKinematic && itemsReceived < requireItem) {
            Inventory inventory = other.GetComponent<Inventory>();

            // Check how many of said item the player has
            int result = inventory.RemoveMiscItem(itemID, (requireItem - itemsReceived), true);

            // Only what is still owed was requested. For example, with 4 required and 1 received,
            // up to 3 are removed.
            itemsReceived += result;

            if (result > 0) {
                audioSource.Play();
            }

            if (itemsReceived < requireItem) {
                dialogBubble.Show(itemID, requireItem - itemsReceived, (result > 0));
            }
            else {
                // Reloading restores the full count label for amounts above 1. The check lets a
                // repeat entry skip this block once itemsReceived reaches requireItem.
                dialogBubble.Show(itemID, requireItem, (requireItem > 1));
                dialogBubble.ShowCheckmark();

                if (platformSwitch != null) {
                    if (platformSwitch.oneShot) {
                        platformSwitch.Switch(true);
                    } else {
                        platformSwitch.Switch();
                    }
                }

                // timeBonusGiven allows the bonus only once until LevelReset.
                if (timeBonus > 0 && !timeBonusGiven) {
                    HUDManager.instance.SpawnTimeBonus(transform, timeBonus);
                    HUDManager.instance.countdownTimer.AddTime(timeBonus);
                    timeBonusGiven = true;
                }

                // mediaUnlocked is not cleared by LevelReset, so the unlock happens at most once.
                if (!mediaUnlocked && mediaID >= 0) {
                    MediaManager.instance.UnlockItem(mediaID + MediaManager.instance.numberOfFreeMedia);
                    mediaUnlocked = true;
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player") {
            dialogBubble.Hide();
        }
    }


    /// <summary>
    /// Resets progress so items must be given again.
    /// </summary>
    public void LevelReset() {
        itemsReceived = 0;
        timeBonusGiven = false;
    }
}
