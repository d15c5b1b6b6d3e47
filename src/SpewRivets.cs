/*
 * Launches hot rivets from above this object at a fixed rate while the component is enabled. Start
 * registers it with RivetManager and with an optional TriggerRivetHeater, then disables it so
 * nothing spawns until ActivateSpawners runs. Each rivet is built from the prefab with a Hazard,
 * HotRivet, Rigidbody2D and SpinAndFall, then configured. RivetManager calls AllowFreeRivets to
 * set whether new rivets may become collectible.
 */
using UnityEngine;
using UnityEngine.Audio;

//Script that creates rivet objects from its position when called to do so and enabled
public class SpewRivets : MonoBehaviour 
{
    [SerializeField] private float spewRate = 2;
    float nextSpew;

    [SerializeField] private GameObject rivetPrefab;
    [SerializeField] private PhysicMaterial rivetMaterial;

    [SerializeField] private float verticalImpulse = 80;
    [SerializeField] private float sideImpulse = 10;
    [SerializeField] private float rivetGravity = 0.75f;

    [SerializeField] private Color hotRivetColor = Color.red;
    [SerializeField] private float hotRivetFlashAmount = 0.75f;
    [SerializeField] private float rivetCooldownDuration = 5;
    [SerializeField] private float rivetDropOffProbability = 0.5f;

    [SerializeField] private bool rivetsCanBeCollected;
    bool rivetLimitReached;

    public Collider2D triggerBox;

    AudioSource audioSource;
    [SerializeField] private AudioClip rivetHitSound;

    [SerializeField] private AudioMixerGroup fallingRivetMixer;

    private void Start()
    {
        RivetManager.instance.rivetHeaters.Add(this);
        this.enabled = false;
        if (triggerBox != null)
        {
            TriggerRivetHeater triggerHeater = triggerBox.GetComponent<TriggerRivetHeater>();
            triggerHeater.rivetHeaters.Add(this);
        }
        audioSource = GetComponent<AudioSource>();
    }

    public void OnDestroy()
    {
        RivetManager.instance.rivetHeaters.Remove(this);
    }

    void Update ()
    {
        if (Time.time > nextSpew)
        {
            InstantiateRivet();
            // Mathf.Max keeps the interval finite. A spewRate of 2 gives one rivet every 0.5 s,
            // while a rate of 0 gives one every 100 s.
            nextSpew = Time.time + 1 / Mathf.Max(spewRate, 0.01f);
        }
    }

    void InstantiateRivet()
    {
        // The spawn point sits 0.6 of the object's world height above its pivot.
        GameObject fallingRivet = Instantiate(rivetPrefab, new Vector3(transform.position.x, transform.position.y + transform.lossyScale.y * 0.6f, transform.position.z), Quaternion.identity);
        Hazard fallingRivetHazard = fallingRivet.AddComponent<Hazard>();
        HotRivet fallingRivetColor = fallingRivet.AddComponent<HotRivet>();
        Rigidbody2D fallingRivetRB = fallingRivet.AddComponent<Rigidbody2D>();
        SpinAndFall fallingRivetSpin = fallingRivet.AddComponent<SpinAndFall>();

        fallingRivet.tag = "FallingObject";

        fallingRivetHazard.hardhatProtects = true;
        fallingRivetHazard.glovesProtect = true;

        //As falling rivets occupy a layer that bob normally avoids, we need to override that behavior
        Bob fallingRivetBob = fallingRivet.GetComponent<Bob>();
        fallingRivetBob.startBobFromValue = true;
        fallingRivetBob.bobStartingValue = 0;
        fallingRivetBob.bobItem = false;

        fallingRivet.GetComponent<Collider2D>().isTrigger = false;

        fallingRivetSpin.rotationSpeed = Random.Range(-360f, 360f);

        // These values are set before HotRivet.Start runs, so Start's cooldown uses
        // rivetCooldownDuration. canCollect is fixed at spawn time, so a later limit change does
        // not affect rivets already in the air.
        fallingRivetColor.SetRivetColor(hotRivetColor, hotRivetFlashAmount);
        fallingRivetColor.cooldownRate = rivetCooldownDuration;
        fallingRivetColor.canCollect = rivetsCanBeCollected && !rivetLimitReached;
        fallingRivetColor.dropOffChance = rivetDropOffProbability;

        AudioSource fallingRivetAudio = fallingRivet.GetComponent<AudioSource>();

        // The prefab's own mixer group is saved so HotRivet can restore it when the rivet cools.
        fallingRivetColor.originalRivetMixer = fallingRivetAudio.outputAudioMixerGroup;
        fallingRivetAudio.outputAudioMixerGroup = fallingRivetMixer;
        fallingRivetColor.hitSound = rivetHitSound;

        fallingRivetRB.mass = 0.1f;
        fallingRivetRB.gravityScale = rivetGravity;
        // The sideways push is picked at random between -sideImpulse and +sideImpulse.
        fallingRivetRB.AddForce(new Vector2(Random.Range(-sideImpulse, sideImpulse), verticalImpulse));

        audioSource.Play();
    }

    public void ActivateSpawners()
    {
        ActivateSpawners(false);
    }

    public void ActivateSpawners(bool triggered)
    {
        // A spawner with a triggerBox starts only when triggered is true. The parameterless
        // overload starts only spawners that have no trigger.
        if (triggerBox == null || triggered)
        {
            this.enabled = true;
            // Setting nextSpew to now makes the first rivet appear on the next frame rather than
            // after a full interval.
            ResetCounter();
        }
    }

    public void StopSpawners()
    {
        this.enabled = false;
    }

    public void LevelReset()
    {
        ResetCounter();
        // On reset only trigger-driven spawners are disabled; the others keep their current
        // enabled state.
        if (triggerBox != null)
        {
            this.enabled = false;
        }        
    }

    void ResetCounter()
    {
        nextSpew = Time.time;
    }

    public void AllowFreeRivets(bool allow)
    {
        rivetLimitReached = !allow;
    }
}
