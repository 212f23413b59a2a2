/*
 * Shows a sale percentage that counts up with a LeanTween value tween, and hides the object when
 * the value is not positive or no IAP sale is running. SetSale remembers the last value, so the
 * next call animates from it.
 */
using Studio;
using UnityEngine;

public class SaleItem : MonoBehaviour
{
    StudioText text;

    int oldValue = 0;

	public void SetSale(int value)
	{
        if (!CheckVisibility(value))
        {
            gameObject.SetActive(false);
            return;
        }

        if (text == null)
        {
            text = GetComponentInChildren<StudioText>(true);
        }

        // A hidden object restarts from 0%, so on reappearing it counts up from zero rather than
        // from the stale value.
        if(!gameObject.activeInHierarchy)
        {
            oldValue = 0;
            SetTextVal(0f);
        }

        if (value > 0)
        {
            gameObject.SetActive(true);
            
            RefreshCounter(oldValue, value);
        }

        oldValue = value;
	}

    float GetTime(int startValue, int newVal)
    {
        // The duration is the change divided by 25, capped at half a second. For example, 0 to 10
        // takes 0.4 s and 0 to 50 takes 0.5 s.
        return Mathf.Min(0.5f, (newVal - startValue) / 25f);
    }

    void SetTextVal(float val)
    {
        text.Set(StudioStringLib.getNumberString((int)val, true) + "%");
    }

    int? tweenId = null;

    void RefreshCounter(int startValue, int newValue)
    {
        if(this == null)
        {
            return;
        }

        // Cancelling the running tween keeps two tweens from writing the label at the same time.
        if (tweenId != null)
        {
            LeanTween.cancel((int)tweenId);
        }

        // Estimated time runs the counter on unscaled time, so it still animates when the time
        // scale is zero.
        tweenId = LeanTween.value(this.gameObject, SetTextVal, startValue, newValue, GetTime(startValue, newValue)).setUseEstimatedTime(true).id;
    }

    private bool CheckVisibility(int value)
    {
        return value > 0 && StudioSingleton<SaleManager>.HasInstance && StudioSingleton<SaleManager>.Instance.IsIAPSaleOn;
    }
}
