/*
 * Runs short timed actions as coroutines on a singleton: delayed callbacks on real time or the
 * next frame, temporarily disabled buttons, and alpha fades. It tracks one CanvasGroup fade at a
 * time; starting another stops the previous one, and so does Stop. GameObject fades use each
 * Graphic's own CrossFadeAlpha and are not tracked.
 */
namespace Studio {
	using System;
	using System.Collections;
    using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class StudioTween : StudioSingleton<StudioTween> {

		/// <summary>
		/// Disables the button at once and re-enables it after time seconds of real time; a button
		/// destroyed in the meantime is skipped.
		/// </summary>
		public void ButtonInteractable(Button button, float time=1.0f) {
			if (button != null) {
				button.interactable = false;
			}
			StartCoroutine (DelayCor (time, delegate {
				if (button != null) {
					button.interactable = true;

				}
			}));
		}

		public void Initialize() {
		}

		public void Delay(float delay,Action toAct) {
			StartCoroutine(DelayCor(delay,toAct));
		}

		IEnumerator DelayCor(float delay, Action onComplete) {
			
			// This is a real-time wait, so delays still finish while timeScale is zero.
			yield return new WaitForSecondsRealtime (delay);
			if (onComplete != null) {
				onComplete ();
			}
		}

		private IEnumerator EnableButton(Button button, float delay) {
			float start = Time.realtimeSinceStartup;
			while(Time.realtimeSinceStartup - start < delay) {
				yield return null;
			}
		}

		private IEnumerator CrossFadeAlphaCoroutine (CanvasGroup cg, float targetAlpha, float time)
		{
			// Uses scaled Time.time, so the fade pauses while timeScale is zero. The loop ends
			// when the group is destroyed or alpha equals the target, which Lerp returns exactly
			// once normalised time reaches 1.
			var start = Time.time;
			var startingAlpha = cg.alpha;

			do {
				float normalisedTime = Mathf.Clamp01((Time.time - start) / time);

				if(cg != null) {
					cg.alpha = Mathf.Lerp(startingAlpha, targetAlpha, normalisedTime);
				}
				yield return null;
			} while (cg != null && cg.alpha != targetAlpha);

		}

		Coroutine crossFade;

		public void CrossFadeAlpha(CanvasGroup cg, float target = 0f , float time = 1f) {

			if (cg != null) {
				Stop ();
				crossFade = StartCoroutine(CrossFadeAlphaCoroutine (cg, target, time));	
			}
		}

		/// <summary>
		/// Sets alpha at once on every Graphic under the object and keeps each colour's RGB.
		/// </summary>
		public void SetAlpha (GameObject go, float target)
		{
			if (go == null) {
				return;
			}
			//no animation is faster than having zero time
			Graphic[] children = go.GetComponentsInChildren<Graphic> ();
			foreach (Graphic graphic in children) {
				graphic.color = new Color (graphic.color.r, graphic.color.g, graphic.color.b, target);
			}
		}

		public void CrossFadeAlpha (GameObject gameObject, float target, float animationTime)
		{
			Graphic[] children = gameObject.GetComponentsInChildren<Graphic> ();
			foreach (Graphic graphic in children) {
				graphic.CrossFadeAlpha (target, animationTime, false);
			}

		}

		public void Stop()
		{
			if (crossFade != null) {
				StopCoroutine(crossFade);
			}
		}

        public void DelayFrame(Action onComplete)
        {
            StartCoroutine(DelayFrameCor(onComplete));
        }

        public void DelayEndFrame(Action onComplete)
        {
            StartCoroutine(DelayEndFrameCor(onComplete));
        }

        IEnumerator DelayFrameCor(Action onComplete)
        {
            yield return null;
            if (onComplete != null) onComplete();
        }


        IEnumerator DelayEndFrameCor(Action onComplete)
        {
            // The callback runs after the current frame has rendered, whereas DelayFrame waits for
            // the next frame.
            yield return new WaitForEndOfFrame();
            onComplete();
        }
    }

}
