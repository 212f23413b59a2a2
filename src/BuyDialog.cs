/*
 * Wraps the store's purchase flow in localized dialogs. BuyItem first checks for billing and
 * internet through ShowEnableBilling and ShowEnableInternet, then looks up the product. It fills
 * the title, message, icon and bonus from the Get* helpers, which switch on the sku, and shows
 * either a pack dialog or a plain buy dialog. When the buy button closes the dialog, it hands the
 * purchase to BillingManager. The GetProbable* methods pick a sku to offer, using how much the
 * player has spent or what they have unlocked and bought.
 */
using System;
using UnityEngine;
using Studio;
using System.Collections.Generic;

public class BuyDialog : Studio.StudioSingleton<BuyDialog>
{
    static Dictionary<string, int> levelUpLimits;

    static Dictionary<string, int> goldLimits;

    static Dictionary<string, int> packLimits;


    /// <summary>
    /// Returns true and shows a localized no-internet dialog when StudioReachability reports
    /// offline, so the caller knows to stop. Returns false when online, and nothing is shown.
    /// </summary>
    public bool ShowEnableInternet()
    {
        if (Studio.StudioSingleton<Studio.StudioReachability>.Instance.IsOffline)
        {
            Studio.StudioSingletonSafe<StudioDialog>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_NO_INTERNET),
                "Bubble Ice Pop",
                title: null,
                showCancel: true,
                effect: TweenMe.ShowEffect.Scale0to1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true whenever the store client is not connected, meaning a dialog has been shown
    /// instead of the store. Callers such as BuyItem and InAppItem.OnClick use that true to abort.
    /// When connected it returns false and does nothing.
    /// </summary>
    public bool ShowEnableBilling(bool stopTime = false)
    {
        if(!UM_InAppPurchaseManager.Client.IsConnected)
        {
            // When offline, only the internet dialog is shown. Time is not stopped on this path,
            // so nothing has to restart it.
            if (ShowEnableInternet())
            {
                return true;
            }
            if (stopTime)
            {
                Studio.StudioSingleton<Studio.TimeScalor>.Instance.StopTime();
            }
            string title = TextStrings.Get(Google2u.Localization.rowIds.ID_ENABLE_IAP);
            string cancelButton = TextStrings.Get(Google2u.Localization.rowIds.ID_ENABLE_BILLING);
            // Closing this dialog with any button retries the billing connection. If time was
            // stopped above, it is restarted first, so the pause lasts exactly as long as the
            // dialog.
            Studio.StudioSingletonSafe<StudioDialog>.Instance.Show(title, cancelButton, effect: TweenMe.ShowEffect.Scale0to1).Closed += (buttonText) =>
            {
                if (stopTime)
                {
                    Studio.StudioSingleton<Studio.TimeScalor>.Instance.StartTime();
                }
                Studio.StudioSingleton<Studio.BillingManager>.Instance.Initialize();
            };
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows the buy dialog for itemSku and returns it, or returns null if the billing dialog was
    /// shown or the sku is unknown to the store. A null or empty title or message falls back to
    /// GetItemTitle or GetItemDescription. When stopTime is true, game time stays paused until the
    /// dialog closes, whichever button closes it.
    /// </summary>
    public Studio.IStudioDialog BuyItem(string itemSku, string title = null, string message = null, bool stopTime = true, string source = "", Studio.StudioPivot pivot = Studio.StudioPivot.None, bool isLevelUp = false)
    {
        
        if(ShowEnableBilling(stopTime))
        {
            return null;
        }
        Debug.Log(itemSku);
        // The product must exist in the store catalogue, because both its localized price and its
        // id are used below.
        UM_InAppProduct item = UM_InAppPurchaseManager.GetProductById(itemSku);
        if(item == null)
        {
            StudioLog.Error(gameObject.name + " : Invalid sku:" + itemSku);
            return null;
        }

        if (String.IsNullOrEmpty(title))
        {
            title = GetItemTitle(itemSku);
        }

        if (String.IsNullOrEmpty(message))
        {
            message = GetItemDescription(itemSku);
        }
        // The localized price is the buy button's label, and it is also how the close handler
        // recognises a purchase.
        string buyText = item.LocalizedPrice;
        if (stopTime)
        {
            Studio.StudioSingleton<Studio.TimeScalor>.Instance.StopTime();
        }
        Studio.IStudioDialog dialog = null;
        // These four skus are bundles, which get the pack layout with a theme from GetTheme. Every
        // other sku gets the standard buy layout.
        if (itemSku == "StarterPack" || itemSku == "PremiumPack" || itemSku == "IndependencePack" || itemSku == "ChristmasPack")
        {
            dialog = Studio.StudioSingletonSafe<StudioDialog>.Instance.ShowBuyPack(GetTheme(itemSku),
            GetItemIcon(itemSku),
            message,
            Studio.StudioSingleton<Studio.BillingManager>.Instance.GetRewardNumber(itemSku),
            title,
            buyText,
            pivot);
        }
        else
        {
            bool hasBonus = (itemSku != "LevelUp" && itemSku != "LevelUp2" && itemSku != "LevelUp5");

            int bonus = GetBonusCoin(itemSku);
            // The footnote shows only when GetBonusCoin finds extra gold over the base amount. For
            // example, 1200 rewarded against 1000 base gives a bonus of 200 and shows the
            // footnote, while non-coin skus give 0 and hide it.
            hasBonus = bonus > 0;
            
            dialog = Studio.StudioSingletonSafe<StudioDialog>.Instance.ShowBuy(
            GetItemIcon(itemSku),
            title,
            message,
            buyText,
            reward: Studio.StudioSingleton<Studio.BillingManager>.Instance.GetRewardNumber(itemSku),
            freeCount: bonus.ToString(),
            footnote: hasBonus,
            pivot: pivot,
            footnoteText: ((isLevelUp) ? null : "free treasure")
        );
        }
        
        // The purchase starts only when the closing button's text equals the price label;
        // cancelling or closing in any other way buys nothing. The source is prefixed, so a source
        // of "Map" is recorded as "BuyDialog.Map".
        dialog.SubscribeClosed((buttonText) =>
        {
            if (!String.IsNullOrEmpty(buttonText) && buttonText.Equals(buyText))
            {
                Studio.StudioSingleton<Studio.BillingManager>.Instance.Purchase(item.id,"BuyDialog." + source);
            }
            if (stopTime)
            {
                Studio.StudioSingleton<Studio.TimeScalor>.Instance.StartTime();
            }
        });
        return dialog;
    }

    /// <summary>
    /// Maps a pack sku to its visual theme. Any unrecognised sku falls back to the WELCOME theme.
    /// </summary>
    SeasonalPackManager.PackType GetTheme(string itemSku)
    {
        if (itemSku == "PremiumPack")
        {
            return SeasonalPackManager.PackType.PREMIUM;
        }
        if (itemSku == "StarterPack")
        {
            return SeasonalPackManager.PackType.WELCOME;
        }
        if (itemSku == "IndependencePack")
        {
            return SeasonalPackManager.PackType.INDEPENDENCE;
        }
        if (itemSku == "ChristmasPack")
        {
            return SeasonalPackManager.PackType.CHRISTMAS;
        }
        return SeasonalPackManager.PackType.WELCOME;
    }
    public string GetProbableLevelUpSku()
    {
        string sku = "LevelUp";
        if (Studio.StudioSingleton<Studio.LocalAnalytics>.Instance.GetDollarsInAppPurchase() <= 5)
        {
            sku = "LevelUp";
        }
        else if (Studio.StudioSingleton<Studio.LocalAnalytics>.Instance.GetDollarsInAppPurchase() <= 25)
        {
            sku = "LevelUp2";
        }
        else
        {
            sku = "LevelUp5";
        }
        sku = "LevelUp";
        return sku;
    }

    /// <summary>
    /// Suggests a coin pack sized to past spending, as reported by LocalAnalytics. At 20 or more
    /// the choice is a coin flip between CoinsExtraExtraLarge and CoinsExtraLarge. From 6 up to
    /// just under 20 it is a coin flip between CoinsLarge and CoinsExtraLarge, so a player who
    /// spent 10 gets one of those two. Below 6 the suggestion is always CoinsMedium.
    /// </summary>
    public string GetProbableGoldSku()
    {
        if (Studio.StudioSingleton<Studio.LocalAnalytics>.Instance.GetDollarsInAppPurchase() >= 20)
        {
            return ((Studio.StudioRandom.getRandomBool()) ? "CoinsExtraExtraLarge" : "CoinsExtraLarge"); ;
        }
        else if (Studio.StudioSingleton<Studio.LocalAnalytics>.Instance.GetDollarsInAppPurchase() >= 6)
        {
            return ((Studio.StudioRandom.getRandomBool()) ? "CoinsLarge" : "CoinsExtraLarge");
        }
        return "CoinsMedium";
    }

    /// <summary>
    /// Builds a candidate list and returns one random entry. Pack skus enter the list only once
    /// both the Bomb and Magic boosts are unlocked. The three largest coin skus are added in every
    /// case, so the list is never empty.
    /// </summary>
    public string GetProbableProductSku()
    {
        List<string> products = new List<string>();
        if (Studio.StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Bomb) && Studio.StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Magic))
        {
            // StarterPack is offered until the welcome pack has been bought, and PremiumPack is
            // offered after that.
            if (!Studio.StudioSingleton<SeasonalPackManager>.Instance.IsPackPurchased(SeasonalPackManager.PackType.WELCOME))
            {
                products.AddN("StarterPack",5);
            }
            else
            {
                products.AddN("PremiumPack", 5);
            }

            // Seasonal packs are considered only while SeasonalPackManager exists, its season flag
            // is on, and that season's pack has not yet been bought.
            if (Studio.StudioSingleton<SeasonalPackManager>.HasInstance && Studio.StudioSingleton<SeasonalPackManager>.Instance.IsChristmas)
            {
                
                if (!Studio.StudioSingleton<SeasonalPackManager>.Instance.IsPackPurchased(SeasonalPackManager.PackType.CHRISTMAS))
                {
                    products.AddN("ChristmasPack", 10);
                }
            }
            if (Studio.StudioSingleton<SeasonalPackManager>.HasInstance && Studio.StudioSingleton<SeasonalPackManager>.Instance.IsIndependence)
            {

                if (!Studio.StudioSingleton<SeasonalPackManager>.Instance.IsPackPurchased(SeasonalPackManager.PackType.INDEPENDENCE))
                {
                    products.AddN("IndependencePack", 10);
                }
            }
        }
        products.Add("CoinsExtraExtraLarge");
        products.Add("CoinsExtraLarge");
        products.Add("CoinsLarge");
        return Studio.StudioRandom.pickRandom(products);
    }

    /// <summary>
    /// Returns the store sprite for a sku from SpriteLoader. All three level-up skus share one
    /// icon. An unknown sku logs an error and returns null.
    /// </summary>
    public Sprite GetItemIcon(string sku)
    {
        switch (sku)
        {
            case "CoinsSmall":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.inAppItems.goldSmall;
            case "CoinsMedium":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.inAppItems.goldMedium;
            case "CoinsLarge":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.inAppItems.goldLarge;
            case "CoinsExtraLarge":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.inAppItems.goldExtraLarge;
            case "CoinsExtraExtraLarge":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.inAppItems.goldExtraExtraLarge;
            case "LevelUp":
            case "LevelUp2":
            case "LevelUp5":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.GetLevelUpIcon();
            case "StarterPack":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.packSprites.welcome;
            case "PremiumPack":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.packSprites.premium;
            case "IndependencePack":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.packSprites.independence;
            case "ChristmasPack":
                return Studio.StudioSingletonSafe<SpriteLoader>.Instance.packSprites.christmas;
        }
        StudioLog.Error(sku + " has no Icon in Buydialog.GetItemIcon");
        return null;
    }

    /// <summary>
    /// Returns the localized title for a sku; every coin size shares the same gold title. An
    /// unknown sku logs an error and returns an empty string, so BuyItem shows no title rather than
    /// failing.
    /// </summary>
    public string GetItemTitle(string sku)
    {
        switch (sku)
        {
            case "CoinsSmall":
            case "CoinsMedium":
            case "CoinsLarge":
            case "CoinsExtraExtraLarge":
            case "CoinsExtraLarge":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_GOLD);
            case "StarterPack":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_WELCOME_PACK);
            case "PremiumPack":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_PREMIUM_PACK);
            case "IndependencePack":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_INDEPENDENCE_PACK);
            case "ChristmasPack":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_CHRISTMAS_PACK);
            case "LevelUp":
            case "LevelUp2":
            case "LevelUp5":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL_UP);
        }
        StudioLog.Error(sku + " has no title in Buydialog.GetItemTitle");
        return String.Empty;
    }

    /// <summary>
    /// Returns the localized description for a sku. Coin descriptions are formatted with the base
    /// amount from BillingManager, which excludes any bonus. An unknown sku logs an error and
    /// returns an empty string.
    /// </summary>
    public string GetItemDescription(string sku)
    {
        switch (sku)
        {
            case "CoinsSmall":
            case "CoinsMedium":
            case "CoinsLarge":
            case "CoinsExtraLarge":
            case "CoinsExtraExtraLarge":
                int reward = Studio.StudioSingleton<Studio.BillingManager>.Instance.GetBaseGems(sku);
                return TextStrings.GetFmt(Google2u.Localization.rowIds.ID_GET_GOLD, reward);
            case "StarterPack":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_WELCOME_PACK_DESC);
            case "PremiumPack":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_PREMIUM_PACK_DESC);
            case "IndependencePack":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_INDEPENDENCE_PACK_DESC);
            case "ChristmasPack":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_CHRISTMAS_PACK_DESC);
            case "LevelUp":
            case "LevelUp2":
            case "LevelUp5":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL_UP_DESCRIPTION);
        }
        StudioLog.Error(sku + " has no description in Buydialog.GetItemDescription");
        return String.Empty;
    }

    /// <summary>
    /// Returns the extra gold a coin sku grants beyond its base amount. It subtracts
    /// BillingManager's base gems from the Gold in its reward. Every non-coin sku returns 0.
    /// </summary>
    public int GetBonusCoin(string sku)
    {
        int bonus = 0;
        Studio.BillingManager.Currency reward = Studio.StudioSingleton<Studio.BillingManager>.Instance.GetRewardNumber(sku);
        switch(sku)
        {
            case "CoinsSmall":
            case "CoinsMedium":
            case "CoinsLarge":
            case "CoinsExtraLarge":
            case "CoinsExtraExtraLarge":
                int coin = Studio.StudioSingleton<Studio.BillingManager>.Instance.GetBaseGems(sku);
                bonus = reward.Gold - coin;
                break;

        }
        return bonus;
    }
}
