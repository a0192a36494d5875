// Stand-in for the Unity engine (written for this project): audio clips, sources and mixers (state only, no sound).
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float m_Volume = 1;
        public float pitch = 1;
        public bool loop, mute;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] bool playing;
        [NonSerialized] internal AudioClip lastOneShot;

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        // No time passes for a sound here: it plays from Play until Stop or Pause. A disabled source does not play, as in Unity.
        public bool isPlaying { get { return playing; } }
        public void Play() { if (isActiveAndEnabled) playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (isActiveAndEnabled) lastOneShot = clip; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal Properties<float> parameters = new Properties<float>();
        public bool SetFloat(string name, float value) { parameters.Set(name, value); return true; }
        public bool GetFloat(string name, out float value) { value = parameters.Get(name); return parameters.Has(name); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
