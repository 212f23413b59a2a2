/*
 * Decides whether an interstitial may be shown at a given ad location and asks AdvManager to show
 * it. The checks run in a fixed order: missing settings, the gap since the last ad, an Amazon
 * Underground shortcut, a 30-second startup delay, premium status, and then per-location level and
 * play-time thresholds.
 */
using Studio;


namespace Studio
{
	public class AdvLocationManager : StudioSingleton<AdvLocationManager> {
		float FIRST_AD_DELAY = 30.0f;

		int MaxLevel {
			get {
				return StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
			}
		}

		/// <summary>
		/// Unknown locations log an error and return 0 as their level threshold.
		/// </summary>
		int GetUnlockLevel(AdLocation loc) {
			switch (loc) {
			case AdLocation.QUEST_COMPLETE:
				return StudioSingleton<ConfigDownloader>.Instance.config.setting.AdLevelQuest;
			case AdLocation.SPIN_WHEEL:
				return StudioSingleton<ConfigDownloader>.Instance.config.setting.AdLevelSpinWheel;
			case AdLocation.LOCAL_GIFT:
				return StudioSingleton<ConfigDownloader>.Instance.config.setting.AdLevelLocalGift;
			case AdLocation.MAP_FORCE:
				return StudioSingleton<ConfigDownloader>.Instance.config.setting.AdLevelMap;
			case AdLocation.MENU_SCREEN:
				return StudioSingleton<ConfigDownloader>.Instance.config.setting.AdLevelMenu;
			default:
				StudioLog.Error("GetUnlockLevel: " + loc);
				return 0;
			}
		}

		float GetUnlockTotalMinutes(AdLocation loc) {
			switch (loc) {
			case AdLocation.QUEST_COMPLETE:
			case AdLocation.SPIN_WHEEL:
				return 30;
			case AdLocation.LOCAL_GIFT:
			case AdLocation.MAP_FORCE:
				return 60;
			case AdLocation.MENU_SCREEN:
				return 90;
			default:
				StudioLog.Error("GetUnlockTotalMinutes: " + loc);
				return 0;
			}
		}

		bool CanShowAd(AdLocation location) {
			if (StudioSingleton<ConfigDownloader>.Instance.config.setting == null) {
				StudioLog.Error("Setting is null: " + StudioSingleton<ConfigDownloader>.Instance.config);
				return false;
			}

			if (StudioSingleton<AdvManager>.Instance.GetLastAdShownDeltaSec() < StudioSingleton<ConfigDownloader>.Instance.config.setting.MinGapAdLocation) {
				return false;
			}

			// This branch returns before the startup-delay and premium checks, so only the level
			// compared against AdLevelUnderground decides the result.
			if (StudioLibSetting.IsAmazonUnderground()) {
				return MaxLevel >= StudioSingleton<ConfigDownloader>.Instance.config.setting.AdLevelUnderground;
			}

			if (UnityEngine.Time.realtimeSinceStartup < FIRST_AD_DELAY)
			{
				return false;
			}

			if (StudioSingleton<AdvManager>.Instance.GetPremimumFactor() > 0)
			{
				return false;
			}

			// With default settings, QUEST_COMPLETE needs a MaxLevel of at least 100 and a total
			// played time of at least 30.
			return MaxLevel >= GetUnlockLevel(location) && StudioSingleton<LocalAnalytics>.Instance.GetTotalTimePlayed() >= GetUnlockTotalMinutes(location);
		}

		public bool ShowAd(AdLocation location, float delay = 0.0f) {
			if (CanShowAd(location)) {
				StudioSingleton<AdvManager>.Instance.ShowInterstitial(delay);
				// Returning true tells the caller that an interstitial was requested.
				return true;
			}
			return false;
		}
	}
}
