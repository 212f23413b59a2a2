using System.Collections.Generic;
using Studio;
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;

/// <summary>
/// A level's bubble board: one entry per bubble, {column, row, id}, row by row.
/// </summary>
public class MapData
{
    public List<int[]> BubbleData = new List<int[]>();
}

/// <summary>
/// The bubble sprites of the scene, by colour.
/// </summary>
public class BubbleHolder : MonoBehaviour
{
    public static BubbleHolder Instance { get; private set; }

    public Sprite[] BubbleSprites;

    void Awake()
    {
        Instance = this;
    }
}

/// <summary>
/// The aiming arrow; the Arrow boost lengthens it, a step at a time.
/// </summary>
public class ArrowController : MonoBehaviour
{
    public int length = 1;
    public int maxLength = 3;

    public bool CanIncreaseLength()
    {
        return length < maxLength;
    }

    public void IncreaseArrowLength()
    {
        if (CanIncreaseLength())
        {
            length++;
            transform.localScale = new Vector3(1f, length, 1f);
        }
    }
}

/// <summary>
/// The names and help texts of the special bubbles.
/// </summary>
public static class NewBallHelper
{
    public static string GetBubbleName(BubbleType bubble)
    {
        switch (bubble)
        {
            case BubbleType.THUNDERBALL: return TextStrings.Get(rowIds.ID_THUNDER_BUBBLE_NAME);
            case BubbleType.BLACK_STONE: return TextStrings.Get(rowIds.ID_BLACK_STONE_NAME);
            case BubbleType.FROST_BUBBLE: return TextStrings.Get(rowIds.ID_FROST_BUBBLE_NAME);
            case BubbleType.STAR_BUBBLE: return TextStrings.Get(rowIds.ID_STAR_BUBBLE_NAME);
            case BubbleType.SKELETON_BUBBLE: return TextStrings.Get(rowIds.ID_SKELETON_BUBBLE_NAME);
            case BubbleType.STONE_BUBBLE: return TextStrings.Get(rowIds.ID_STONE_BUBBLE_NAME);
            case BubbleType.MUSHROOM: return TextStrings.Get(rowIds.ID_MUSHROOM_NAME);
            default: return TextStrings.Get(rowIds.ID_SMILEY_BUBBLE_NAME);
        }
    }

    public static string GetBubbleHelp(BubbleType bubble)
    {
        switch (bubble)
        {
            case BubbleType.THUNDERBALL: return TextStrings.Get(rowIds.ID_THUNDER_BALL);
            case BubbleType.BLACK_STONE: return TextStrings.Get(rowIds.ID_BLACK_STONE);
            case BubbleType.FROST_BUBBLE: return TextStrings.Get(rowIds.ID_FROST_BUBBLE);
            case BubbleType.STAR_BUBBLE: return TextStrings.Get(rowIds.ID_STAR_BUBBLE);
            case BubbleType.SKELETON_BUBBLE: return TextStrings.Get(rowIds.ID_SKELETON_BUBBLE);
            case BubbleType.STONE_BUBBLE: return TextStrings.Get(rowIds.ID_STONE_BUBBLE);
            case BubbleType.MUSHROOM: return TextStrings.Get(rowIds.ID_MUSHROOM);
            default: return TextStrings.Get(rowIds.ID_SMILEY_BUBBLE);
        }
    }
}

/// <summary>
/// A gift the studio sends one player from the admin config: gems and levels to unlock.
/// </summary>
public class AdminGift
{
    public string Id { get; set; }
    public string Title { get; set; }
    public string Message { get; set; }
    public int AwardCoins { get; set; }
    public int UnlockTillLevel { get; set; }
    public string AdvertiserId { get; set; }
    public string DeviceId { get; set; }
    public string PlayerId { get; set; }
    public string StudiosId { get; set; }
}

/// <summary>
/// An animal on the map or in the help, by its theme.
/// </summary>
public class AnimalItem : MonoBehaviour
{
    public Animals me;
}

/// <summary>
/// Gems seen as coins, for the older purchase dialogs.
/// </summary>
public class CoinManager : MonoBehaviour
{
    static CoinManager instance;

    public static CoinManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("CoinManager").AddComponent<CoinManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Takes the coins from the player's gems; false, and nothing taken, when there are too few.
    /// </summary>
    public bool Subtract(int coins)
    {
        return StudioSingleton<ItemManager>.Instance.TrySpendGems(coins, ReasonLabel.Unknown);
    }
}
