// Stand-in for the Unity engine (written for this project): audio clips, sources and mixers (state only, no sound).
using System;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float m_Volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        // No time passes for a sound here: it plays from Play until Stop. A disabled source does not play, as in Unity.
        public bool isPlaying { get { return playing; } }
        public void Play() { if (isActiveAndEnabled) playing = true; }
        public void Stop() { playing = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
