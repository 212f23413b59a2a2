/*
 * Pre-roll panel shown before a rewarded video. Its watch button runs the stored callback and
 * saves the "don't show again" choice into the user's rewardedPreRoll setting.
 */
using System;
using Studio;
using UnityEngine;

public class RewardedVideoPreRoll : MonoBehaviour
{
	private const string RewardedVideoPreRollContent = "RewardedVideoPreRoll";

	private PlaneTweener content;

	private Action onWatchVideo;

	private bool tick;

	private void Awake()
	{
		content = GetComponent<PlaneTweener>();
		gameObject.SetActive(false);
	}

	public void Show(Action onWatchVideo = null)
	{
		gameObject.SetActive(true);
		this.onWatchVideo = onWatchVideo;
		content.Show();
	}

	public void DontShowPreRoll(bool check)
	{
		// The checkbox value is stored inverted: a checked box turns the pre-roll off next time.
		tick = !check;
	}

	public void VideoAdButtonClick()
	{
		// With no callback the click does nothing and the panel stays open.
		if (onWatchVideo != null)
		{
			onWatchVideo();
			StudioSingleton<StudioSetting>.Instance.userSetting.rewardedPreRoll = tick;
			GetComponent<PlaneTweener>().Close();
		}
	}
}
