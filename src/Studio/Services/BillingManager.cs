namespace Studio
{
    using UnityEngine;

    /// <summary>
    /// The store: it connects billing, buys products and credits what they give once the store
    /// says the purchase is paid (the price is added to the player's spend; gems, lives and boosts;
    /// a pack is marked bought; Level-Up turns on for the level). A purchase that isn't paid
    /// credits nothing and the player is told.
    /// </summary>
    public class BillingManager : StudioSingleton<BillingManager>
    {
        /// <summary>
        /// What a product gives: gems, and for a pack lives, bombs and magic too.
        /// </summary>
        public class Currency
        {
            public int Gold;
            public int Life;
            public int Bomb;
            public int Magic;

            public static Currency Empty()
            {
                return new Currency();
            }

            public static Currency FromGold(int gold)
            {
                return new Currency { Gold = gold };
            }

            public static Currency FromBoost(int life, int bomb, int magic, int gold)
            {
                return new Currency { Life = life, Bomb = bomb, Magic = magic, Gold = gold };
            }

            public override string ToString()
            {
                return string.Format("[Currency: Gold={0}, Life={1}, Bomb={2}, Magic={3}]", Gold, Life, Bomb, Magic);
            }
        }

        public void Initialize()
        {
            UM_InAppPurchaseManager.Client.OnPurchaseFinished -= PurchaseFinished;
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += PurchaseFinished;
            if (!UM_InAppPurchaseManager.Client.IsConnected)
            {
                UM_InAppPurchaseManager.Client.Connect();
            }
        }

        public void Purchase(string productId, string source = "")
        {
            StudioLog.Info("Purchase " + productId + " from " + source);
            Initialize();
            UM_InAppPurchaseManager.Client.Purchase(productId);
        }

        void PurchaseFinished(UM_PurchaseResult result)
        {
            string sku = result.product.id;
            if (!result.isSuccess)
            {
                StudioLog.Warn("Purchase not paid: " + sku);
                if (StudioSingletonSafe<StudioToast>.HasInstance)
                {
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_PURCHASE_FAILED));
                }
                return;
            }
            StudioSingleton<LocalAnalytics>.Instance.LocalData.TierValue += (long)System.Math.Round(result.product.ActualPrice);
            Currency reward = GetRewardNumber(sku);
            if (reward.Gold > 0)
            {
                StudioSingleton<GiftManager>.Instance.AddGems(reward.Gold, ReasonLabel.Purchased);
            }
            if (reward.Life > 0)
            {
                StudioSingleton<GiftManager>.Instance.AddLife(reward.Life, ReasonLabel.Purchased);
            }
            if (reward.Bomb > 0)
            {
                StudioSingleton<BoostManager>.Instance.AddBoost(BoostType.Bomb, reward.Bomb, false, ReasonLabel.Purchased);
            }
            if (reward.Magic > 0)
            {
                StudioSingleton<BoostManager>.Instance.AddBoost(BoostType.Magic, reward.Magic, false, ReasonLabel.Purchased);
            }
            SeasonalPackManager.PackType pack = GetPack(sku);
            if (pack != SeasonalPackManager.PackType.NONE)
            {
                StudioSingleton<SeasonalPackManager>.Instance.SetPackPurchased(pack);
            }
            if (sku.StartsWith("LevelUp"))
            {
                LevelSelectController.UsingLevelUp = true;
                if (StudioSingletonScene<GameplayController>.HasInstance)
                {
                    StudioSingletonScene<GameplayController>.Instance.RefreshLevelUpMinBalls();
                }
            }
            StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit("Purchase", sku, result.TransactionId);
        }

        public Currency GetOrigRewardNumber(string productId)
        {
            return AppConfig.GetOrigRewardNumber(productId);
        }

        public Currency GetRewardNumber(string productId)
        {
            return GetRewardNumber(productId, true);
        }

        /// <summary>
        /// The product's gems with the running gem sale's extra percent on top: the same count for
        /// the shop row (which passes false) and for the purchase.
        /// </summary>
        public Currency GetRewardNumber(string productId, bool withSale)
        {
            Currency orig = GetOrigRewardNumber(productId);
            int percent = GetDiscountPercentage(productId, withSale);
            return new Currency { Gold = orig.Gold + orig.Gold * percent / 100, Life = orig.Life, Bomb = orig.Bomb, Magic = orig.Magic };
        }

        public int GetBaseGems(string productId)
        {
            return GetOrigRewardNumber(productId).Gold;
        }

        public int GetDiscountPercentage(string productId)
        {
            return GetDiscountPercentage(productId, true);
        }

        /// <summary>
        /// The extra percent of gems a gem product gives during an in-app sale, whether the shop row
        /// or the purchase asks; 0 for packs.
        /// </summary>
        public int GetDiscountPercentage(string productId, bool withSale)
        {
            if (!productId.StartsWith("Coins"))
            {
                return 0;
            }
            return StudioSingleton<SaleManager>.Instance.GetIAPSale();
        }

        public SeasonalPackManager.PackType GetPack(string productId)
        {
            switch (productId)
            {
                case "StarterPack":
                    return SeasonalPackManager.PackType.WELCOME;
                case "PremiumPack":
                    return SeasonalPackManager.PackType.PREMIUM;
                case "IndependencePack":
                    return SeasonalPackManager.PackType.INDEPENDENCE;
                case "ChristmasPack":
                    return SeasonalPackManager.PackType.CHRISTMAS;
                default:
                    return SeasonalPackManager.PackType.NONE;
            }
        }
    }
}
