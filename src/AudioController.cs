using System;
using FenveFen;
using UnityEngine;

/// <summary>
/// Plays music, sounds and voice hints on audio sources made on one holder object. Clips come from
/// Resources: "Music/name", "Sounds/name" and the voice of the current language (LanguageAudio).
/// </summary>
public static class AudioController
{
    private static AudioSource musicSource;
    private static AudioSource soundSource;
    private static AudioSource hintsSource;

    /// <summary>
    /// Makes the music, sound and hint sources on the holder.
    /// </summary>
    public static void InitStreams(GameObject holder)
    {
        musicSource = holder.AddComponent<AudioSource>();
        musicSource.loop = true;
        soundSource = holder.AddComponent<AudioSource>();
        hintsSource = holder.AddComponent<AudioSource>();
    }

    /// <summary>
    /// A scene started without the Initialiser gets a kept holder of its own.
    /// </summary>
    private static void CheckStreams()
    {
        if (musicSource == null || soundSource == null || hintsSource == null)
        {
            GameObject holder = new GameObject("AudioStreams");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            InitStreams(holder);
        }
    }

    public static void PlaySound(string name)
    {
        if (GameSettings.IsSoundsEnabled())
        {
            CheckStreams();
            soundSource.PlayOneShot(LanguageAudio.GetSoundByName(name, true));
        }
    }

    /// <summary>
    /// Plays the voice clip in the current language, replacing the one playing, and hands its
    /// length to the callback, also when sounds are off.
    /// </summary>
    public static void PlayHints(string name, Action<float> callback)
    {
        CheckStreams();
        AudioClip clip = LanguageAudio.GetSoundByName(name);
        hintsSource.Stop();
        hintsSource.clip = clip;
        if (GameSettings.IsSoundsEnabled())
        {
            hintsSource.Play();
        }

        if (callback != null)
        {
            callback(clip.length);
        }
    }

    /// <summary>
    /// Loops the track; it stays silent while music is off.
    /// </summary>
    public static void PlayMusic(string name)
    {
        CheckStreams();
        musicSource.Stop();
        musicSource.clip = Resources.Load<AudioClip>("Music/" + name);
        if (GameSettings.IsMusicEnabled())
        {
            musicSource.Play();
        }
    }

    /// <summary>
    /// Plays a clip on a caller's own source, such as a looped background noise.
    /// </summary>
    public static void PlayStream(AudioSource source, AudioClip clip, bool loop)
    {
        source.clip = clip;
        source.loop = loop;
        if (GameSettings.IsSoundsEnabled())
        {
            source.Play();
        }
    }

    public static void StopStream(AudioSource source)
    {
        if (source != null)
        {
            source.Stop();
        }
    }
}
