// Part of a plain stand-in for the Unity engine: audio sources, clips and mixers (no sound is made).
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	// A source "plays" from Play until its clip's length has passed in unscaled time, or for good
	// while looping.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float spatialBlend;
		public AudioMixerGroup outputAudioMixerGroup;
		// Set by the scene (Unity's default is on, here off); such a source plays its clip whenever it is enabled.
		public bool playOnAwake;

		float sourceVolume = 1f;
		bool playing;
		float startTime;

		public float volume { get { return sourceVolume; } set { sourceVolume = Mathf.Clamp01(value); } }

		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				return loop || Time.unscaledTime < startTime + clip.length;
			}
		}

		public void Play()
		{
			// Unity refuses to play a disabled source.
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (clip == null) return;
			playing = true;
			startTime = Time.unscaledTime;
		}

		public void Stop() { playing = false; }

		void OnEnable() { if (playOnAwake) Play(); }

		// Disabling the source or its object stops the sound.
		void OnDisable() { playing = false; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}

	public class AudioMixerGroup : Object { }
}
