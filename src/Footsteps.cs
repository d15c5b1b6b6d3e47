/*
 * Plays a step or landing sound through one audio source, choosing a random clip from the set that
 * matches the ground material the parent character reports. The concrete and wood materials are
 * matched by name, and any other or missing ground falls back to the girder clips. Start caches
 * the renderer and character that these calls depend on.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{
    [SerializeField]
    AudioSource feetAudioSource;

    [SerializeField]
    PhysicsMaterial2D girderMaterial;

    [SerializeField]
    AudioClip[] girderSound;

    [SerializeField]
    PhysicsMaterial2D concreteMaterial;

    [SerializeField]
    AudioClip[] concreteSound;

    [SerializeField]
    PhysicsMaterial2D woodMaterial;

    [SerializeField]
    AudioClip[] woodSound;

    [SerializeField]
    float stepVolume = 0.3f;

    [SerializeField]
    float landVolume = 0.7f;

    SpriteRenderer spriteRenderer;
    SpriteCharacter2D spriteCharacter2D;
    PhysicsMaterial2D currentGroundMaterial;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteCharacter2D = GetComponentInParent<SpriteCharacter2D>();
    }

    public void PlayLand()
    {
        Play(landVolume);
    }

    public void PlayStep()
    {
        Play(stepVolume);
    }

    public void Play(float volume)
    {
        // Stays silent while the sprite is hidden.
        if (!spriteRenderer.enabled)
            return;

        currentGroundMaterial = spriteCharacter2D.groundMaterial;
        // Names are compared, not references, so another material instance with the same name
        // still matches.
        if (currentGroundMaterial != null && currentGroundMaterial.name == concreteMaterial.name)
            feetAudioSource.clip = concreteSound[Random.Range(0, concreteSound.Length)];
        else if (currentGroundMaterial != null && currentGroundMaterial.name == woodMaterial.name)
            feetAudioSource.clip = woodSound[Random.Range(0, woodSound.Length)];
        else
            feetAudioSource.clip = girderSound[Random.Range(0, girderSound.Length)];

        // The volume is set on every play, because steps and landings share the source at
        // different levels.
        feetAudioSource.volume = volume;
        feetAudioSource.Play();
    }
}
