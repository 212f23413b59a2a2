/*
 * Plays the attached AudioSource after `delay` seconds each time the object is enabled, and fades
 * the volume in when `fadeTime` is positive. Its tweens are tied to the game object, so disabling
 * the object cancels a pending play or fade.
 */
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class PlayAudioOnStart : MonoBehaviour {
  public float delay;
  public float fadeTime;
  private AudioSource source;
  public bool useEstimatedTime = true;
  void Awake () {
    source = GetComponent<AudioSource>();
  }
  void OnEnable () {
    Play();
  }

  void OnDisable () {
    LeanTween.cancel(gameObject);
  }
  public void Play(AudioClip clip)
  {
      if (source == null) {
            source = GetComponent<AudioSource>();
        }
      source.clip = clip;
    Play ();  
  }
  public void Play () {
    
    // Because the delayed call is keyed to gameObject, the cancel in OnDisable also drops a play
    // that has not fired yet.
    LeanTween.delayedCall(gameObject, delay, () => {
        if (source == null) {
            source = GetComponent<AudioSource>();
        }
      if (fadeTime > 0) {
        FadeVol ();
      }
      source.Play();
    }).setUseEstimatedTime (useEstimatedTime);
  }

  public void FadeVol () {
    float oldVal = source.volume;
    LeanTween.value(gameObject, (val) => {
        source.volume = val;
    }, 0.2f, oldVal, fadeTime);
  }

}
