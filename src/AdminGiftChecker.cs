/*
 * Decides whether the downloaded gift config offers a gift this device has not yet redeemed, and
 * awards it through a modal dialog. Initialize hooks Check to config updates and loads the stored
 * list of redeemed gift codes. Check sets MyGiftAvailable and then raises Checked. AwardGiftIfAny
 * rebuilds the gift from the config and shows the dialog. Pressing OK grants gems, unlocks levels,
 * records the code and re-runs Check; any other close hides the offer for one hour through an
 * in-memory timestamp.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Google2u;
using Newtonsoft.Json;
using SA.Common.Pattern;
using Studio;
using Studio.Studios;
using UnityEngine;

public class AdminGiftChecker : StudioSingleton<AdminGiftChecker>
{
	/// <summary>
	/// Starts as an empty delegate, so Check can raise it without a null test.
	/// </summary>
	public static Action Checked = delegate
	{
	};
	private const string PP_GIFT_ID_USED = "AdminGiftChecker.AdminGiftUsed";

	private const string PP_KEY = "AdminGiftChecker.GiftSilenced";

	public bool MyGiftAvailable;

	private AdminGift pushGift;

	private List<string> giftUsed = new List<string>();

	public void Initialize()
	{
		// Removing the handler before adding it leaves a single subscription even if Initialize
		// runs more than once.
		ConfigDownloader.ConfigUpdated -= Check;
		ConfigDownloader.ConfigUpdated += Check;
		// On first run the empty list is written, so ReadList always has JSON to parse.
		if (!ObscuredPrefs.HasKey(PP_GIFT_ID_USED))
		{
			SaveList();
		}
		ReadList();
		Check();
	}

	protected override void RefreshPause()
	{
		base.RefreshPause();
		// Re-checks only when the app resumes into a new session, not a continued one.
		if (!StudioSingleton<LocalAnalytics>.Instance.IsContinuedSession)
		{
			Check();
		}
	}

	public void Check()
	{
		MyGiftAvailable = false;
		// A gift counts only when it awards a positive coin count and its code is not already in
		// giftUsed.
		if (GameGiftConfig.GiftConfigDataMap.Data.CoinsCount > 0 && IsValidGift(GameGiftConfig.GiftConfigDataMap.Data.GiftCode.ToString()))
		{
			StudioLog.Warn("I have a personal gift from admin");
			MyGiftAvailable = true;
		}

		Checked();
	}

	public bool AwardGiftIfAny()
	{
		// With no stored value the time defaults to DateTime.MinValue, so an available gift is
		// offered at once; after a dismissal it waits until the stored time has passed.
		if (MyGiftAvailable && StudioSingleton<InMemoryMap>.Instance.Get(PP_KEY, DateTime.MinValue) < UnbiasedTime.Instance.UtcNow())
		{
			AwardGift();
			return true;
		}

		return false;
	}

	private void AwardGift()
	{
		// Validates again against the current config, since it can change between Check and this
		// call.
		if (GameGiftConfig.GiftConfigDataMap.Data.CoinsCount > 0 && IsValidGift(GameGiftConfig.GiftConfigDataMap.Data.GiftCode.ToString()))
		{
			AdminGift gift = new AdminGift
			{
				Id = GameGiftConfig.GiftConfigDataMap.Data.GiftCode.ToString(),
				AwardCoins = GameGiftConfig.GiftConfigDataMap.Data.CoinsCount,
				UnlockTillLevel = GameGiftConfig.GiftConfigDataMap.Data.LevelsOpen,
				Message = GameGiftConfig.GiftConfigDataMap.Data.Message,
				Title = GameGiftConfig.GiftConfigDataMap.Data.Title
			};
			AwardGift(gift);
		}
	}

	private void AwardGift(AdminGift gift)
	{
		string message = gift.Message;
		string dialogHeading = gift.Title;
		// With an empty message no dialog is shown, so the gift is neither granted nor recorded.
		if (!string.IsNullOrEmpty(gift.Message))
		{
			StudioDialogButton dialogButton = StudioSingletonSafe<StudioDialog>.Instance.Show(message, dialogHeading, new string[1]
			{
				TextStrings.Get(Localization.rowIds.ID_OK)
			}, isModal: true, StudioSingletonSafe<SpriteLoader>.Instance.others.adminGift);
			dialogButton.Closed += delegate(string buttonText)
			{
				// The pressed button is identified by comparing its text with the localized OK
				// label.
				if (buttonText == TextStrings.Get(Localization.rowIds.ID_OK))
				{
					if (gift.AwardCoins != 0)
					{
						StudioSingleton<GiftManager>.Instance.AddGems(gift.AwardCoins, ReasonLabel.AdminGift);
					}
					if (gift.UnlockTillLevel > 0)
					{
						StudioSingleton<ScoreManager>.Instance.CheckLevelsAreUnlocked(gift.UnlockTillLevel, setScore: false);
					}
					// The code is recorded and saved before Check runs, so Check treats it as used
					// and leaves MyGiftAvailable false.
					giftUsed.Add(gift.Id);
					SaveList();
					MyGiftAvailable = false;
					StudioFirebaseAnalytics.SendAdminGiftHit(gift);
					SA.Analytics.Google.Manager.Client.SendEventHit("AdminGift", "Redeemed", gift.Id, -1, false);
					Check();
				}
				else
				{
					// Any other close hides the gift until one hour of unbiased UTC time has
					// passed.
					StudioSingleton<InMemoryMap>.Instance.Set(PP_KEY, UnbiasedTime.Instance.UtcNow().AddHours(1.0));
				}
			};
		}
	}

	/// <summary>
	/// Returns true when any non-empty identifier on the gift equals this device's ID, advertiser
	/// ID, game-service player ID or SELDAVEX user ID, tested in that order.
	/// </summary>
	private bool IsItMine(AdminGift gift)
	{
		if (!string.IsNullOrEmpty(gift.DeviceId) && gift.DeviceId.Equals(StudioSingleton<StudioIdentifiers>.Instance.DeviceId))
		{
			return true;
		}
		if (!string.IsNullOrEmpty(gift.AdvertiserId) && gift.AdvertiserId.Equals(StudioSingleton<StudioIdentifiers>.Instance.StudioAdvertiserId))
		{
			return true;
		}
		if (!string.IsNullOrEmpty(gift.PlayerId) && Singleton<UM_GameServiceManager>.HasInstance && Singleton<UM_GameServiceManager>.Instance.Player != null && gift.PlayerId == Singleton<UM_GameServiceManager>.Instance.Player.PlayerId)
		{
			return true;
		}
		if (!string.IsNullOrEmpty(gift.StudiosId) && StudioSingleton<SELDAVEX>.HasInstance && gift.StudiosId == StudioSingleton<SELDAVEX>.Instance.UserId)
		{
			return true;
		}
		return false;
	}

	private bool IsValidGift(string gift)
	{
		// Codes are matched as exact strings; a code already in the list makes the gift invalid.
		if (giftUsed.Contains(gift))
		{
			StudioLog.Warn("Already used this gift: " + gift);
			return false;
		}
		return true;
	}

	private void SaveList()
	{
		ObscuredPrefs.SetString(PP_GIFT_ID_USED, JsonConvert.SerializeObject(giftUsed));
	}

	private void ReadList()
	{
		// Parses the JSON array of codes that SaveList wrote.
		giftUsed = JsonConvert.DeserializeObject<List<string>>(ObscuredPrefs.GetString(PP_GIFT_ID_USED));
	}

	public void ReceivedPushAdminGift(string giftPushJson)
	{
		// Parses the pushed gift JSON into pushGift.
		pushGift = StudioJsonConvert.DeserializeObject<AdminGift>(giftPushJson);
	}
}
