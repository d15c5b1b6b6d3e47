/*
 * Plays music on one AudioSource and fades its volume in coroutines, either looping one clip or
 * replaying it after a pause. A load requested mid-fade is deferred until the fade ends. A fade
 * requested during another fade or a deferred load waits for both to clear; the fading and
 * musicChangeQueued flags carry this hand-off. With a positive pause the component stays enabled
 * so Update can replay the clip after an Intermission wait.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class Jukebox : MonoBehaviour
{
    public AudioClip[] defaultClips;
    public AudioClip[] clips;
    public bool keepPlaying = true;
    public bool randomize = false;
    bool overrideRandomize = false;
    AudioSource audioSource;
    int clipIndex;
    float originalVolume;
    bool fading = false, musicChangeQueued = false;

    [SerializeField]
    bool registerWithGameManager;

    public float pauseBetweenClips = 0f;
    bool intermission = false;
    float intermissionTime;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        originalVolume = audioSource.volume;
        overrideRandomize = randomize;
    }

    void Start()
    {
        if (registerWithGameManager)
            GameManager.instance.jukebox = this;
    }

    void OnEnable()
    {
        // With no default clips there is nothing to play, so the component switches itself off.
        if (defaultClips.Length == 0)
        {
            enabled = false;
            return;
        }

        if (!audioSource.isPlaying)
            LoadClip(randomize,true,defaultClips,pauseBetweenClips);
    }

    public void LoadRandomClip()
    {
        LoadClip(true,false,defaultClips,0f);
    }

    // No clips given: the default clips, as an empty array means.
    public void LoadClip(bool random, bool startFromBeginning)
    {
        LoadClip(random,startFromBeginning,new AudioClip[]{});
    }

    public void LoadClip(bool random, bool startFromBeginning, AudioClip[] clipsToPlay)
    {
        LoadClip(random,startFromBeginning,clipsToPlay,pauseBetweenClips);
    }

    public void LoadClip(bool random, bool startFromBeginning, AudioClip[] clipsToPlay, float pause)
    {
        // Cancels any pending Intermission and clears its flag, so Update can schedule a fresh
        // wait for the new clip.
        StopCoroutine("Intermission");
        intermission = false;
        if (fading)
        {
            StartCoroutine(DelayedLoadClip(random,startFromBeginning,clipsToPlay,pause));
            return;
        }

        // An empty array selects the default clips and the Inspector's randomize setting;
        // otherwise the caller's random flag applies.
        if (clipsToPlay.Length == 0)
        {
            clips = defaultClips;
            overrideRandomize = randomize;
        }
        else
        {
            overrideRandomize = random;
            clips = clipsToPlay;
        }

        if (clips.Length == 0)
        {
            if (enabled)
                enabled = false;
            return;
        }
        else if (!enabled)
            enabled = true;

        // The index resets when asked or when it would overrun a shorter list, e.g. index 3 with
        // two clips becomes 0.
        if (startFromBeginning || clipIndex >= clips.Length)
            clipIndex = 0;

        audioSource.clip = clips[overrideRandomize ? Random.Range(0,clips.Length) : clipIndex];
        audioSource.Play();

        intermissionTime = pause;
        // With zero pause the component disables itself and the source loops instead.
        enabled = intermissionTime > 0f;

        audioSource.loop = !enabled;

        musicChangeQueued = false;
    }

    IEnumerator DelayedLoadClip(bool random, bool startFromBeginning, AudioClip[] clipsToPlay, float pause)
    {
        StopCoroutine("Intermission");
        intermission = false;
        // Raising this makes any queued fade wait until the deferred load has run.
        musicChangeQueued = true;
        while (fading)
            yield return new WaitForEndOfFrame();
        LoadClip(random, startFromBeginning, clipsToPlay, pause);
    }

    public void FadeIn(float duration)
    {
        Fade(0, originalVolume, duration);
    }

    public void FadeOut(float duration)
    {
        Fade(audioSource.volume, 0, duration);
    }

    public void Fade(float startVol, float endVol, float duration)
    {
        if (fading)
            StartCoroutine(QueueFade(startVol,endVol,duration));
        else
            StartCoroutine(FadeVolume(startVol,endVol,duration));
    }

    /// <summary>
    /// The lerp weight is the fraction of time left, going from startVol to endVol. Fading 0.8 to 0 over
    /// 2 s gives 0.6 after 0.5 s.
    /// </summary>
    IEnumerator FadeVolume(float startVol, float endVol, float duration)
    {
        fading = true;

        float fadeEnd = Time.time + duration;

        while (Time.time <= fadeEnd)
        {
            audioSource.volume = Mathf.Lerp(endVol,startVol,(fadeEnd-Time.time)/duration);
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact target, since the loop can exit just short of it.
        audioSource.volume = endVol;

        fading = false;
    }

    IEnumerator QueueFade(float startVol, float endVol, float duration)
    {
        while (fading || musicChangeQueued)
            yield return new WaitForEndOfFrame();

        StartCoroutine(FadeVolume(startVol,endVol,duration));
    }

    IEnumerator Intermission()
    {
        yield return new WaitForSeconds(intermissionTime);
        // Restarts only if nothing else began playing during the wait.
        if (!audioSource.isPlaying)
            audioSource.Play();
        intermission = false;
    }

    void OnDisable()
    {
        StopCoroutine("Intermission");
        intermission = false;
    }

    void Update()
    {
        // The flag stops a second wait from starting while one is pending.
        if (keepPlaying && !audioSource.isPlaying && !intermission)
        {
            intermission = true;
            StartCoroutine("Intermission");
        }
    }
}
