/*
 * Shows or hides this object when the tab selection changes, keeping it visible only for the tab
 * stored in me; a TweenMe component, if present, animates the change.
 */
using UnityEngine;
using Studio;

public class TabVisibilityItem : MonoBehaviour 
{
    public TabManager.TabType me;

	public void TabValueChanged(TabManager.TabType selectedType)
    {
        TweenMe tween = GetComponent<TweenMe>();
        if (tween != null)
        {
            if (IsItMe(selectedType))
            {
                tween.Show();
            }
            else
            {
                // The tween's close callback deactivates the object; the this != null check skips
                // that step if the object was destroyed before the tween ended.
                tween.Close(delegate
                {
                    if (this != null)
                    {
                        gameObject.SetActive(false);
                    }
                });
            }
        }
        else
        {
            gameObject.SetActive(IsItMe(selectedType));
        }
    }

    private bool IsItMe(TabManager.TabType selectedType)
    {
        return (selectedType == me);
    }
}
