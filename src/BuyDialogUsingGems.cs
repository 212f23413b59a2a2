/*
 * A gem-priced confirm dialog. Show fills the texts, keeps the cost and slides in. Purchased
 * spends the stored cost and reports true through Result, or opens the diamond shop when the
 * subtraction fails. Closed reports false, slides out and destroys the object after the move-out
 * time.
 */
using System;
using rowIds = Google2u.Localization.rowIds;
using Studio;
using UnityEngine;
using UnityEngine.UI;

[Obsolete("to deprecate")]
public class BuyDialogUsingGems : MonoBehaviour
{
    public Text banner;
    public Text heading;
    public Text description;
    public Text cost;
    int costValue;

    /// <summary>
    /// Starts as an empty delegate, so invoking it with no subscribers is harmless.
    /// </summary>
    public Action<bool> Result = delegate { };
    GEAnim myAnim;

    void Awake()
    {
        myAnim = GetComponent<GEAnim>();
    }

    public void Show(string banner, string heading, string description, int cost)
    {
        this.banner.text = banner;
        this.heading.text = heading;
        this.description.text = description;
        costValue = cost;
        this.cost.text = StudioStringLib.getNumberString(cost);
        myAnim.MoveIn();
    }

    void OnDestroy()
    {
        // Stops the delayed destroy scheduled by Closed if the object is destroyed first.
        LeanTween.cancel(gameObject);
    }

    public void Closed()
    {
        Result(false);
        myAnim.MoveOut();

        LeanTween.delayedCall(gameObject, myAnim.m_MoveOut.Time, () => {
            Destroy(gameObject);
        });

        gameObject.SetActive(false);
        
    }

    public void Purchased()
    {
        // Uses the cost stored by the last Show. On failure Result is not raised and the dialog
        // stays open.
        if (CoinManager.Instance.Subtract(costValue))
            Result(true);
        else
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP);
    }
}
