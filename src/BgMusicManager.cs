/*
 * Plays background music by cross-fading between two audio sources, s1 and s2. The toggle flag
 * chooses which source takes the next clip and which one MusicSettingChanged resumes. Each Play
 * cancels pending fades through Clear, fades the outgoing source down, and after a short delay
 * starts the new clip and fades it up. It records the tween ids so a later call can cancel them.
 * When the user's music setting is off, the clip is only parked on the current source, so turning
 * music back on resumes it.
 */
using UnityEngine;
using Google2u;
using Studio;

public class BgMusicManager : StudioSingletonSafe<BgMusicManager>
{
	public const float FADE_TIME = 2.5f;

	public AudioClip		menuMusic;
	public AudioClip		mapMusic;
	public AudioClip		inGameMusic1;

	public AudioClip[]		winClips;

	public StudioAudioSource	s1;
	public StudioAudioSource	s2;

	bool					toggle;
	AudioClip				prevClip;

	bool					useEstimatedTime = true;
	public int?				volUpTween;
	public int?				volDownTween;
	public int?				delayTween;

	public void Mute()
	{
		s1.Stop();
		s2.Stop();
	}
	public void UnMute()
	{
		MusicSettingChanged(StudioSetting.Instance.userSetting.musicOn);
	}

	public void PlayMenuClip()
	{
		if (Application.platform == RuntimePlatform.Android)
			Play(menuMusic, 0.5f, FADE_TIME);
		else
			Play(menuMusic, 1, FADE_TIME);
	}
	public void PlayMapClip()
	{
		if (Application.platform == RuntimePlatform.Android)
			Play(mapMusic, 0.5f, FADE_TIME);
		else
		Play(mapMusic, 1, FADE_TIME);
	}
	public void PlayChristmasClip()
	{
		Play(ResourceLoader.Instance.GetAudio("Xmas"), 0.75f, FADE_TIME);
	}
	public void PlayGameClip(string clip)
	{
		Play(inGameMusic1, 1, FADE_TIME);
	}
	public void PlayWinClip()
	{
		Play(StudioRandom.pickRandom<AudioClip>(winClips), 0.7f, 1);
	}

	void Play(AudioClip clip, float maxVol = 1, float time = FADE_TIME)
	{
		// The Unity null check catches a destroyed manager, and asking again for the clip already
		// recorded in prevClip does nothing.
		if (this == null || clip == null || clip == prevClip)
			return;

		if (!StudioSetting.Instance.userSetting.musicOn)
		{
			prevClip = clip;
			if (toggle)
				s1.clip = clip;
			else
				s2.clip = clip;
			return;
		}

		prevClip = null;

		Clear();

		StudioAudioSource 	toPlay = s1;
		StudioAudioSource 	b = s2;

		if (toggle)
		{
			toPlay = s2;
			b = s1;
		}
		
		toggle = !toggle;
		
		// With the default 2.5 s, the old clip fades out over 1.75 s, and the new clip starts
		// after 0.625 s and fades in over 2.0 s.
		volDownTween = TweenVol(b, b.volume, 0, 0.7f * time);
		
		delayTween = LeanTween.delayedCall(gameObject, 0.25f * time, delegate
		{
			toPlay.clip = clip;
			prevClip = clip;
			toPlay.Play();
			volUpTween = TweenVol(toPlay, 0, maxVol, 0.8f * time);
		}).setUseEstimatedTime( useEstimatedTime ).id;
		
	}

	int TweenVol(StudioAudioSource audio, float from, float to, float time)
	{
		SetAudioVolume(audio, from);
		return LeanTween.value(gameObject, delegate(float val)
		{
			SetAudioVolume(audio, val);
		}, from, to, time).setOnComplete(delegate
		{
			SetAudioVolume(audio, to);
		}).setUseEstimatedTime( useEstimatedTime ).id;
	}
	void SetAudioVolume(StudioAudioSource audio, float vol)
	{
		if (audio != null)
			audio.volume = vol;
	}
	void Clear()
	{
		if (volUpTween != null)
			LeanTween.cancel((int)volUpTween);
		if (volDownTween != null)
			LeanTween.cancel((int)volDownTween);
		if (delayTween != null)
			LeanTween.cancel((int)delayTween);
		volUpTween = null;
		volDownTween = null;
		delayTween = null;
	}

	/// <summary>
	/// Stops both sources and, when music is on, restarts the one toggle points at, which is the
	/// source that last received a clip.
	/// </summary>
	public void MusicSettingChanged(bool newVal)
	{
		s1.Stop();
		s2.Stop();
		if (newVal)
		{
			if (toggle)
				s1.Play();
			else
				s2.Play();
		}
	}
}
