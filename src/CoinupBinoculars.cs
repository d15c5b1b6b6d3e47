using UnityEngine;

//Script that checks to see if player collides with binoculars, then unlocks
//the corresponding media item in the MediaManager
public class CoinupBinoculars : MonoBehaviour 
{
    private bool unlocked;

    [SerializeField] private int mediaID;

    AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Unlike CameraCollectible, mediaID is used here without the free-media offset.
        unlocked = !MediaManager.instance.mediaItems[mediaID].locked;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (unlocked || other.tag != "Player")
        {
            return;
        }

        audioSource.Play();
        MediaManager.instance.UnlockItem(mediaID);
        // Set after unlocking so that later touches do not replay the sound.
        unlocked = true;
    }
}
