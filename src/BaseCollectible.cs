using UnityEngine;

//Base collectible scripts that keeps track and returns the sprite renderer, audiosource, and if the object is a
//specialized collectible item. Also, handles the original trigger, collection and reset actions.
public class BaseCollectible : MonoBehaviour
{
    protected Collider2D trigger;
    public int value;

    public virtual SpriteRenderer spriteRenderer { get; set; }
    public virtual AudioSource audioSource { get; set; }

    public virtual void Awake()
    {
        trigger = GetComponent<Collider2D>();
        // Forced to a trigger so that pickup goes through OnTriggerEnter2D.
        trigger.isTrigger = true;
        spriteRenderer = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
    }

    public virtual void Start()
    {

    }


    //When the player collides with this item, disable this item and add to the player score
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
        {
            return;
        }

        // The item is hidden rather than destroyed so that LevelReset can bring it back.
        spriteRenderer.enabled = false;
        trigger.enabled = false;

        if(audioSource != null) audioSource.Play();
        GameManager.instance.AddScore(value);
    }

    //Reset collider and spriteRenderer components of this altered item/item that has been collected
    public virtual void LevelReset()
    {
        spriteRenderer.enabled = true;
        trigger.enabled = true;
    }
}
