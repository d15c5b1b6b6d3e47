/*
 * Spawned rivets start out hot and solid, then cool into ordinary pickups. Start saves the audio
 * setup and swaps in the hit sound at full 3D blend. Update fades the flash from startFlashAmount
 * to zero over cooldownRate seconds. Collisions can end the cooldown early for a gloved player, or
 * decide whether the rivet stays solid or turns into a trigger. At zero flash, the rivet is either
 * handed to the captured collector and destroyed, or reverted to a bobbing pickup by restoring
 * audio and removing the physics, hazard and spin components and this script.
 */
using UnityEngine;
using UnityEngine.Audio;

//Script that takes a color flash value and cools it down over a period of time to give the appearance of a heated object cooling down
public class HotRivet : MonoBehaviour
{
    public float cooldownRate = 5;
    float coolDownTime;

    float startFlashAmount;
    SpriteRenderer spriteRenderer;

    Collider2D rivetCollider;
    public bool canCollect;
    bool dontDrop;

    RivetCollectible rivetCollectible;
    Collider2D rivetCollector;

    AudioSource audioSource;
    public AudioClip hitSound;
    AudioClip originalSound;
    public AudioMixerGroup originalRivetMixer;
    float originalSpatialBlend;

    public float dropOffChance = 0.5f;

    void Start()
    {
        rivetCollider = GetComponent<Collider2D>();
        rivetCollectible = GetComponent<RivetCollectible>();
        rivetCollectible.destroyOnReset = true;
        // coolDownTime is the moment the flash reaches zero. For example, with cooldownRate 5 the
        // fade lasts five seconds from Start.
        coolDownTime = Time.time + cooldownRate;

        audioSource = GetComponent<AudioSource>();
        originalSpatialBlend = audioSource.spatialBlend;
        originalSound = audioSource.clip;
        audioSource.clip = hitSound;
        audioSource.spatialBlend = 1;
    }
	
    //Set the flash color and flash amount of the material
	public void SetRivetColor(Color flashColor, float flashAmount)
    {
        // Update reads spriteRenderer, so this must be called before the first Update; the spawner
        // calls it right after adding the component.
        startFlashAmount = flashAmount;
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.material.SetColor("_FlashColor", flashColor);
        spriteRenderer.material.SetFloat("_FlashAmount", startFlashAmount);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if ((col.collider.tag == "Player" && col.collider.GetComponent<Inventory>().gloves && col.collider.GetComponent<Inventory>().rivets < 99) ||
            (col.collider.tag == "Feet" && col.collider.transform.parent.GetComponent<Inventory>().gloves && col.collider.transform.parent.GetComponent<Inventory>().rivets < 99))
        {
            // Moving the end time to now makes the next Update compute a flash of zero and run the
            // collection branch. The 99 bound keeps a full inventory from ending the cooldown.
            coolDownTime = Time.time;
            // The pickup takes only the player's own collider, so feet hand on their parent's.
            rivetCollector = col.collider.tag == "Feet" ? col.collider.transform.parent.GetComponent<Collider2D>() : col.collider;
        }

        if (!rivetCollider.isTrigger && !dontDrop)
        {
            if (col.collider.gameObject.layer == 8 || col.collider.gameObject.layer == 11 || col.collider.gameObject.layer == 16)
            {
                // With dropOffChance 0.5, a hit on one of these layers keeps the rivet solid about
                // half the time, and only while canCollect is set. dontDrop stops later hits from
                // re-rolling, and the free-rivet count rises by one.
                if (canCollect && Random.value > dropOffChance)
                {
                    dontDrop = true;
                    rivetCollectible.freeRivet = true;
                    RivetManager.instance.FreeRivetCounter(1);
                }
                else
                {
                    // A rivet that loses the roll becomes a trigger, so it no longer collides with
                    // the surface it hit.
                    rivetCollider.isTrigger = true;
                }
            }
        }

        if(rb.velocity.magnitude > 2)
        {
            audioSource.Play();
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Mathf.Lerp clamps its factor to 0..1, so the result is exactly 0 once Time.time passes
        // coolDownTime. For example, with start 0.75 and rate 5, after 2.5 s the factor is 0.5,
        // giving 0.375.
        float flashAmount = Mathf.Lerp(0, startFlashAmount, (coolDownTime - Time.time) / cooldownRate);

        spriteRenderer.material.SetFloat("_FlashAmount", flashAmount);

        if(flashAmount == 0)
        {
            rivetCollider.isTrigger = true;
            if(rivetCollector != null)
            {
                // The flash was just written as 0, which matters because RivetCollectible ignores
                // pickups while _FlashAmount is above zero.
                rivetCollectible.OnTriggerEnter2D(rivetCollector);
                Destroy(this.gameObject);
            }
            else
            {
                audioSource.outputAudioMixerGroup = originalRivetMixer;
                audioSource.spatialBlend = originalSpatialBlend;
                audioSource.clip = originalSound;

                Bob bob = GetComponent<Bob>();
                bob.bobItem = true;
                bob.Reset();

                // Removing the physics and hazard leaves a still pickup, and destroying this
                // script stops further Updates.
                Destroy(GetComponent<Rigidbody2D>());
                Destroy(GetComponent<Hazard>());
                Destroy(GetComponent<SpinAndFall>());
                Destroy(this);
            }
        }            
	}
}
