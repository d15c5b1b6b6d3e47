/*
 * Maps volume settings through an animation curve onto the mixer's exposed sfxVolume and
 * musicVolume parameters, and plays a test sound when SFX volume changes.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MixLevels : MonoBehaviour
{
	[SerializeField]
	AudioMixer masterMixer;

	[SerializeField]
	AudioSource testSFX;

	[SerializeField]
	AnimationCurve volumeCurve;

	public bool skipFirstTestSound;

	float playTestSFXTimeLimit;

	void Start()
	{
		transform.parent = GameOptions.instance.transform;
		GameOptions.instance.mixLevels = this;
		testSFX.transform.parent = Camera.main.transform;
	}

	public void SetSFXVolume(float sfxVol)
	{
		SetSFXVolume(sfxVol,true);
	}

	public void SetSFXVolume(float sfxVol,bool playTestSFX)
	{
		masterMixer.SetFloat("sfxVolume",volumeCurve.Evaluate(sfxVol));
		if (playTestSFX)
		{
			// Swallows one test request without playing it, then clears itself.
			if (skipFirstTestSound)
			{
				skipFirstTestSound = false;
				return;
			}
			// Allows one test sound per clip length, in unscaled time so a zero time scale does
			// not block it.
			if (Time.unscaledTime > playTestSFXTimeLimit)
			{
				testSFX.Play();
				playTestSFXTimeLimit = Time.unscaledTime + testSFX.clip.length;
			}
		}
	}

	public void SetMusicVolume(float musicVol)
	{
		masterMixer.SetFloat("musicVolume",volumeCurve.Evaluate(musicVol));
	}
}
