using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays the game's sounds and music, and applies the FX and music volumes saved by the options.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public enum SoundType
    {
        AbsorbObject,
        AddGem
    }

    public enum UISoundType
    {
        PopupUI,
        WinPuzzle
    }

    [System.Serializable]
    public class Sound
    {
        public AudioClip[] clips;
    }

    // One entry per SoundType, in enum order (Gem reads sounds[0] directly).
    public Sound[] sounds;

    // One clip per UISoundType, in enum order.
    public AudioClip[] uiClips;

    public AudioSource fx_AudioSource;
    public AudioSource ui_AudioSource;
    public AudioSource gem_AudioSource;

    // Music tracks, switched by MusicTrigger through ChangeMusicIndex.
    public AudioSource[] music_AudioSources;
    public float music_FadeDuration = 1.5f;

    // Tracks that should be heard: they follow the music volume.
    bool[] musicOn;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The tracks already playing when the scene starts are the ones heard.
        musicOn = new bool[music_AudioSources != null ? music_AudioSources.Length : 0];
        for (int i = 0; i < musicOn.Length; i++)
        {
            musicOn[i] = music_AudioSources[i] != null && music_AudioSources[i].isPlaying;
        }

        ApplyFXVolume(SaveManager.GetFXVolume());
        ApplyMusicVolume(SaveManager.GetMusicVolume());
    }

    //SOUND

    public void PlaySound(AudioSource source, SoundType type)
    {
        AudioClip[] clips = sounds[(int)type].clips;
        Play(source, clips[Random.Range(0, clips.Length)]);
    }

    public void PlaySound(AudioClip clip)
    {
        Play(fx_AudioSource, clip);
    }

    public void PlaySound(AudioClip[] clips)
    {
        PlaySound(clips[Random.Range(0, clips.Length)]);
    }

    public void PlayUISound(UISoundType type)
    {
        PlayUISound(uiClips[(int)type]);
    }

    public void PlayUISound(AudioClip clip)
    {
        Play(ui_AudioSource, clip);
    }

    void Play(AudioSource source, AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }

    //MUSIC

    /// <summary>
    /// The track at index plays and fades in to the music volume; with fadeOther the other tracks fade out.
    /// </summary>
    public void ChangeMusicIndex(int index, bool fadeOther)
    {
        float volume = SaveManager.GetMusicVolume();

        for (int i = 0; i < music_AudioSources.Length; i++)
        {
            AudioSource track = music_AudioSources[i];
            if (i == index)
            {
                musicOn[i] = true;
                if (!track.isPlaying)
                {
                    track.volume = 0;
                    track.Play();
                }
                track.DOKill();
                track.DOFade(volume, music_FadeDuration);
            }
            else if (fadeOther)
            {
                musicOn[i] = false;
                track.DOKill();
                track.DOFade(0, music_FadeDuration);
            }
        }
    }

    //VOLUME

    public void SetFXVolume(float volume)
    {
        ApplyFXVolume(volume);
        SaveManager.SetFXVolume(volume);
    }

    public void SetMusicVolume(float volume)
    {
        ApplyMusicVolume(volume);
        SaveManager.SetMusicVolume(volume);
    }

    void ApplyFXVolume(float volume)
    {
        fx_AudioSource.volume = volume;
        ui_AudioSource.volume = volume;
        gem_AudioSource.volume = volume;
    }

    void ApplyMusicVolume(float volume)
    {
        for (int i = 0; i < music_AudioSources.Length; i++)
        {
            AudioSource track = music_AudioSources[i];
            // Tracks faded out stay silent.
            if (!musicOn[i])
                continue;

            track.DOKill();
            track.volume = volume;
        }
    }
}
