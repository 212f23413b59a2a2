using Studio;
using UnityEngine;

/// <summary>
/// Plays through the AudioSource on its object while the player's setting allows it: the music
/// setting for music, the sound setting for everything else.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class StudioAudioSource : MonoBehaviour
{
    public bool music;

    AudioSource Source
    {
        get { return GetComponent<AudioSource>(); }
    }

    public AudioClip clip
    {
        get { return Source.clip; }
        set { Source.clip = value; }
    }

    public float volume
    {
        get { return Source.volume; }
        set { Source.volume = value; }
    }

    bool Allowed
    {
        get
        {
            if (!StudioSetting.HasUserSetting)
            {
                return true;
            }
            return music ? StudioSetting.Instance.userSetting.musicOn : StudioSetting.Instance.userSetting.soundOn;
        }
    }

    /// <summary>
    /// Mutes or unmutes after the setting changed.
    /// </summary>
    public void Check()
    {
        Source.mute = !Allowed;
    }

    public void Play()
    {
        Check();
        if (enabled && Allowed)
        {
            Source.Play();
        }
    }

    public void Play(AudioClip audioClip, float volume = 1f, bool loop = false)
    {
        Source.clip = audioClip;
        Source.volume = volume;
        Source.loop = loop;
        Play();
    }

    public void PlayOneShot(AudioClip audioClip)
    {
        Check();
        if (enabled && Allowed)
        {
            Source.PlayOneShot(audioClip);
        }
    }

    public void Stop()
    {
        Source.Stop();
    }
}
