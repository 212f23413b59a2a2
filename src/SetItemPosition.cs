/*
 * On enable, sets this RectTransform's bottom offset (offsetMin.y) from the gold SKU that
 * BuyDialog suggests; an unknown SKU gets the same value as CoinsExtraLarge.
 */
using UnityEngine;
using Studio;

public class SetItemPosition : MonoBehaviour {
    void OnEnable()
    {
        var myRect = GetComponent<RectTransform>();
        myRect.offsetMin = new Vector2(myRect.offsetMin.x, GetY());
    }

    private float GetY()
    {
        var sku = StudioSingleton<BuyDialog>.Instance.GetProbableGoldSku();
        switch (sku)
        {
            case "CoinsSmall": return 262;
            case "CoinsMedium": return 262;
            case "CoinsLarge": return 75;
            case "CoinsExtraLarge": return -110;
            case "CoinsExtraExtraLarge": return -340;
            default: return -110;
        }
    }
}
