/*
 * Builds gifts and delivers them. GetRandomGift draws a gift type from a weighted list built from
 * unlocked boosts, the life count and the caller's flags. GiveGift and GiveGifts send rewards
 * through the scene's GiftUI when it exists and time runs at normal speed; otherwise
 * AwardGiftImmediately credits them at once. AwardGiftImmediately maps each type to ItemManager or
 * BoostManager, and GetGiftIcon maps types to sprites in a similar way.
 */
using System.Collections.Generic;
using System;
using Studio;
using UnityEngine;

public class GiftManager : Studio.StudioSingleton<GiftManager> {

    #region Public Types

	/// <summary>
	/// The values have gaps. JACKPOT has an icon fallback but no award case.
	/// </summary>
	public enum GiftType
	{
		JACKPOT = 0,
		GEMS = 1,
		LIFE = 2,
		BOMB = 3,
		COLORFUL = 4,
        ARROW = 6,
        PLUSBALL = 9,
        SNAKE = 10,

        UNKNOWN = 100,
	}

    /// <summary>
    /// Each instance gets a new GUID Id, so two rewards with equal contents still differ by Id.
    /// </summary>
    public class GiftReward
    {
        public string Id;
        public GiftType type;
        public int quantity;
        public ReasonLabel reason;

        public GiftReward()
            : this(GiftType.UNKNOWN)
        { }
        public GiftReward(GiftType type)
            : this(type, 1, ReasonLabel.Unknown)
        { }
        public GiftReward(GiftType type, int quantity, ReasonLabel reason)
        {
            Id = Guid.NewGuid().ToString();
            this.type = type;
            this.quantity = quantity;
            this.reason = reason;
        }

        public override string ToString()
        {
            return string.Format("[{0}:{1}:{2}]", type.ToString(), quantity, reason);
        }

        /// <summary>
        /// Compares type and quantity only; Id and reason are ignored.
        /// </summary>
        public bool IsSameValue(GiftReward gift)
        {
            return type == gift.type && quantity == gift.quantity;
        }


    }

    #endregion

	public Sprite GetGiftIcon(GiftType type)
	{
		switch(type)
		{
			case GiftType.ARROW:
					return StudioSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(BoostType.Arrow);
			case GiftType.BOMB:
					return StudioSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(BoostType.Bomb);
			case GiftType.COLORFUL:
                    return StudioSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(BoostType.Magic);
            case GiftType.PLUSBALL:
                    return StudioSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(BoostType.PlusBalls);
            case GiftType.SNAKE:
                    return StudioSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(BoostType.Snake);

            case GiftType.GEMS:
					return StudioSingletonSafe<SpriteLoader>.Instance.others.bonusLevelCoin;
			case GiftType.LIFE:
					return StudioSingletonSafe<SpriteLoader>.Instance.itemSprites.life;
			// JACKPOT and UNKNOWN land here, log an error and get the admin-gift sprite.
			default:
				StudioLog.Error("GiftManager.GetGiftIcon: Unknown gift Icon : "+ type);
				return StudioSingletonSafe<SpriteLoader>.Instance.others.adminGift;
		}
	}
    
	/// <summary>
	/// Weight is the number of copies in the list. Each unlocked boost adds 2 copies, or 3 when the
	/// player holds few (5 or fewer for arrow, bomb and magic; 3 or fewer for plus balls and
	/// snake). A life count that isn't full adds 5, gems add 12 and jackpot adds 1. With only arrow
	/// unlocked and 4 held, full life and coins on, the list has 3 arrows and 12 gems, so arrow
	/// comes up 3 times in 15.
	/// </summary>
	public GiftReward GetRandomGift(bool includeJackpot = false, bool includeCoins = true, bool includeLife = true)
	{
		var list = new List<GiftType>();

		if(UnlockManager.Instance.IsUnlocked(BoostType.Arrow))
		{
			int value = 2;

			if(BoostManager.Instance.GetBoostCount(BoostType.Arrow) <= 5)
				value++;
			list.AddN(GiftType.ARROW, value);
		}
		if(UnlockManager.Instance.IsUnlocked(BoostType.Bomb))
		{
			int value = 2;

			if(BoostManager.Instance.GetBoostCount(BoostType.Bomb) <= 5)
				value++;
			list.AddN(GiftType.BOMB, value);
		}

        if (UnlockManager.Instance.IsUnlocked(BoostType.Magic))
		{
			int value = 2;

			if(BoostManager.Instance.GetBoostCount(BoostType.Magic) <= 5)
				value++;
			list.AddN(GiftType.COLORFUL, value);
		}
        if (UnlockManager.Instance.IsUnlocked(BoostType.PlusBalls))
		{
			int value = 2;

			if(BoostManager.Instance.GetBoostCount(BoostType.PlusBalls) <= 3)
				value++;
			list.AddN(GiftType.PLUSBALL, value);
		}

        if (UnlockManager.Instance.IsUnlocked(BoostType.Snake))
		{
			int value = 2;

			if(BoostManager.Instance.GetBoostCount(BoostType.Snake) <= 3)
				value++;
			list.AddN(GiftType.SNAKE, value);
		}
       

        if (includeLife && !ItemManager.Instance.IsLifeFull())
		{
			GiftType wi = GiftType.LIFE;
			list.AddN(wi, 5);
		}

		// Gems are added even when excluded if nothing else qualified, so the list has at least
		// one entry before pickRandom.
		if(includeCoins || list.Count == 0)
		{
			GiftType wi = GiftType.GEMS;
			list.AddN(wi, 12);
		}

		if(includeJackpot)
		{
			list.Add(GiftType.JACKPOT);
		}

        // The reward gets quantity 1 and the Unknown reason.
        return new GiftReward(list.pickRandom());
	}

    public void GiveGifts(List<GiftReward> myGiftsList)
    {
        // When paused or slowed (timeScale not 1), gifts skip the UI and are credited directly.
        if (StudioSingletonScene<GiftUI>.HasInstance && Time.timeScale == 1f)
        {
            StudioSingletonScene<GiftUI>.Instance.GiveGifts(myGiftsList);
        }
        else
        {
            foreach (var gift in myGiftsList)
            {
                AwardGiftImmediately(gift);
            }
        }
    }

    public void AddGems(int gems, ReasonLabel label, Vector3? initialPos = null)
    {
        GiveGift(new GiftReward(GiftType.GEMS, gems, label), initialPos);
    }

    public void AddLife(int life, ReasonLabel label)
    {
        GiveGift(new GiftReward(GiftType.LIFE, life, label));
    }

    public void GiveGift(GiftReward mygift, Vector3? initialPos = null, Action onAwarded = null)
    {
        if (StudioSingletonScene<GiftUI>.HasInstance && Time.timeScale == 1f)
        {
            StudioSingletonScene<GiftUI>.Instance.GiveGift(mygift, initialPos, onAwarded: onAwarded);
        }
        else
        {
            AwardGiftImmediately(mygift);
            // In this direct path, onAwarded runs right after crediting; in the UI path it is
            // handed to GiftUI.
            if (onAwarded != null)
                onAwarded();
        }
    }

    public void AwardGiftImmediately(GiftReward mygift)
    {
        switch (mygift.type)
        {
            case GiftType.GEMS:
                ItemManager.Instance.AddGems(mygift.quantity, mygift.reason);
                break;
            case GiftType.LIFE:
                // Life is the only case that doesn't pass the reason label.
                ItemManager.Instance.AddLife(mygift.quantity, true, false);
                break;
            case GiftType.BOMB:
                BoostManager.Instance.AddBoost(BoostType.Bomb, mygift.quantity, reasonLabel: mygift.reason);
                break;
            case GiftType.COLORFUL:
                BoostManager.Instance.AddBoost(BoostType.Magic, mygift.quantity, reasonLabel: mygift.reason);
                break;
            case GiftType.ARROW:
                BoostManager.Instance.AddBoost(BoostType.Arrow, mygift.quantity, reasonLabel: mygift.reason);
                break;
            case GiftType.PLUSBALL:
                BoostManager.Instance.AddBoost(BoostType.PlusBalls, mygift.quantity, reasonLabel: mygift.reason);
                break;
            case GiftType.SNAKE:
                BoostManager.Instance.AddBoost(BoostType.Snake, mygift.quantity, reasonLabel: mygift.reason);
                break;

            // JACKPOT and UNKNOWN reach this branch and credit nothing.
            default:
                StudioLog.Error("Invalid gift: " + mygift.ToString());
                break;
        }
	}
}
