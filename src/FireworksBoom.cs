/*
 * Plays a sound when the particle system's live count drops between frames, as when particles die
 * off.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class FireworksBoom : MonoBehaviour
{
    [SerializeField, HideInInspector]
    private ParticleSystem particleSystem;

    public AudioSource fireWorksAudio;

	private int _particleCount;

    private void Awake()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }

    void Update () {
	    // The stored count starts at zero, so the first frame cannot trigger.
	    if (particleSystem.particleCount < _particleCount && fireWorksAudio != null)
            fireWorksAudio.Play();

	    _particleCount = particleSystem.particleCount;
	}
}
