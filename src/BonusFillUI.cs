/*
 * Drives a countdown display for one timed bonus event. Each frame it re-reads the event's next
 * fire time and period. While waiting, it fills an image and prints the remaining time. Once the
 * time has passed, it fills the image fully and then either activates the listed objects or shows
 * "Ready". The bonusReady flag makes the ready branch run once per expiry, and a coroutine prunes
 * destroyed entries from the object list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Studio;
using UnityEngine.UI;

[Obsolete("Not using")]
public class BonusFillUI : MonoBehaviour {
  public TimelyEventsManager.BonusEvents bonusEvent;
  public Image image;
  public Text text;
  public Button interactiveButton;
  /// <summary>
  /// Read from the event table on every Refresh, so a rescheduled event is picked up on the next
  /// frame.
  /// </summary>
  private DateTime fireTime;
  /// <summary>
  /// Set after the ready branch runs so that branch does not repeat each frame; the timer branch
  /// clears it again.
  /// </summary>
  private bool bonusReady = false;
  private float totalSeconds = 0;
  public List<GameObject> animatedObjToActivate;
  public bool CheckForDestroyedObjects = true;

  void OnEnable()
  {
    Refresh();
  }

  void Start()
  {
    if (CheckForDestroyedObjects)
    {
      StartCoroutine(CheckNullListCoroutine());
    }
  }

  /// <summary>
  /// Waits until the end of the frame before pruning. If nothing is left, it sets the list to null,
  /// which makes the ready branch show "Ready" text instead of clearing it.
  /// </summary>
  private IEnumerator CheckNullListCoroutine()
  {
      yield return new WaitForEndOfFrame();
      if (animatedObjToActivate != null)
      {
          animatedObjToActivate.RemoveAll(item => item == null); // just in case light controller gets destroyed
          if (animatedObjToActivate.Count == 0)
          {
              animatedObjToActivate = null;
          }
      }
  }

  public void Refresh()
  {
    if (bonusEvent == TimelyEventsManager.BonusEvents.None)
    {
      StudioLog.Error($"{ gameObject.name} Only one event should be set.");
      enabled = false;
    }
    else
    {
      fireTime = TimelyEventsManager.BonusEventInfo[(int)bonusEvent].nextTime;
      // The stored value is multiplied by 3600, so a value of 2 gives 7200 seconds.
      totalSeconds = TimelyEventsManager.BonusEventInfo[(int)bonusEvent].refreshDelayInSeconds * 60 * 60;
      if (totalSeconds <= 0)
      {
          StudioLog.Error($"{ gameObject.name} totalSeconds <= 0.");
          enabled = false;
      }
    }

  }

  void Update() {
    float remSeconds = 0;
		// Refreshing first keeps fireTime current; if Refresh disables the component, the rest of
		// this frame still runs.
		Refresh();

    if (bonusEvent != TimelyEventsManager.BonusEvents.None)
    {
      // With no event set, remSeconds stays 0, so control falls into the ready branch.
      remSeconds = (float)fireTime.Subtract(UnbiasedTime.Instance.UtcNow()).TotalSeconds;
    }
		if (remSeconds > 0) // Not ready, Show timer
    {
      bonusReady = false;

      if (image != null)
      {
        // Fraction of the period already elapsed: with 7200 total and 1800 left, 1 - 1800/7200 =
        // 0.75.
        image.fillAmount = 1 - remSeconds / totalSeconds;
      }

      if (animatedObjToActivate != null)
      {
        foreach (GameObject animatedObject in animatedObjToActivate)
        {
          if (animatedObject != null)
          {
            animatedObject.SetActive(false);
          }
          else
          {
            StartCoroutine(CheckNullListCoroutine());
            bonusReady = true;   // just so will be activated if removed inside coroutine
          }
        }
      }

      if (text != null)
      {
        // The int cast truncates to whole seconds.
        text.text = new TimeSpan(0, 0, (int)remSeconds).ToStudioString();
      }
    }
    else if (!bonusReady) // When Bonus ready to launch, play animation
    {
      bonusReady = true;
      if (image != null)
      {
        image.fillAmount = 1;
      }
      if (animatedObjToActivate != null)
      {
        if (text != null)
        {
          text.text = "";
        }
        foreach (GameObject animatedObject in animatedObjToActivate)
        {
          if (animatedObject != null)
          {
            animatedObject.SetActive(true);
          }
          else
          {
            StartCoroutine(CheckNullListCoroutine());
            bonusReady = false;   // just so will be deactivated if removed inside coroutine
          }



        }
      }

      else if (text != null)
      {
        text.text = "Ready";
      }
    }  
  }
}
