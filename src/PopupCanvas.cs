using Studio;
using UnityEngine;

/// <summary>
/// The canvas of the lasting popups: the gem shop, the life shop and the friends board, opened by
/// type from anywhere in the game.
/// </summary>
public class PopupCanvas : StudioSingletonSafe<PopupCanvas>
{
    public enum PopupType
    {
        DIAMOND_SHOP,
        LIFE_SHOP,
        DALMELIX_LEADERBOARD
    }

    public ShopUI shop;
    public BuyLifeUI lifeShop;
    public PlaneTweener studiosLeaderboardPlane;
    public Canvas canvas;

    /// <summary>
    /// Opens a popup; an order of 0 or more puts the canvas at that sorting order first.
    /// </summary>
    public void Show(PopupType type, string source = "", StudioPivot pivot = StudioPivot.None, int order = -1)
    {
        if (order >= 0 && canvas != null)
        {
            canvas.sortingOrder = order;
        }
        switch (type)
        {
            case PopupType.DIAMOND_SHOP:
                shop.Show(source, pivot);
                break;
            case PopupType.LIFE_SHOP:
                lifeShop.Show(pivot);
                break;
            case PopupType.DALMELIX_LEADERBOARD:
                studiosLeaderboardPlane.Show();
                break;
        }
    }
}
