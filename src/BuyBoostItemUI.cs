/*
 * A shop button for one boost bundle. Set shows the icon, the bundle size and a discounted total,
 * and stores that total so a click reports the same count and price to the boost dialog.
 */
using Studio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyBoostItemUI : StudioButtonInteractable
{
    public Image icon;
    public TextMeshProUGUI counterText;
    public TextMeshProUGUI costText;
    public int count;
    private int myPrice;

    public void Set(Sprite icon, int perItemCost)
    {
        this.icon.sprite = icon;
        counterText.text = "x" + count;
        myPrice = GetCost(perItemCost, count);
        costText.text = myPrice.ToString();
    }

    protected override void OnClick()
    {
        base.OnClick();
        BoostDialogUI.Instance.BuyBoostPressed(count, myPrice);
    }

    /// <summary>
    /// Bundles of 5 to 9 get 5% off and 10 or more get 10%. A discounted total is truncated, then
    /// rounded down to a multiple of 5: count 5 at 23 gives 109.25, then 109, then 105.
    /// </summary>
    int GetCost(int perItemCost, int count)
    {
        float discount = 0;

        if (count >= 5)
            discount += 5;
        if (count >= 10)
            discount += 5;

        float newCost = count * perItemCost * (1 - discount / 100);
        int intValue = (int)newCost;

        if (discount > 0)
        {
            intValue = intValue - (intValue % 5);
        }

        return intValue;
    }

}
