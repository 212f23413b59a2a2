/*
 * A test button that asks the buy dialog to buy the current item id, then picks another id at
 * random; Update keeps the label showing the next id.
 */
using Studio;
using UnityEngine.UI;

public class BuyDialogTest : StudioButtonInteractable
{
    public Text mytext;
    public string itemId = "CoinsLarge";

    protected override void OnClick()
    {
        base.OnClick();
        BuyDialog.Instance.BuyItem(itemId);
        // The new id is only used on the next click.
        itemId = StudioRandom.pickRandom(new string[] { "CoinsSmall", "StarterPack", "PremiumPack", "LevelUp", "CoinsLarge" });
    }

    void Update()
    {
        mytext.text = itemId;
    }
}
