/*
 * Keeps a button non-interactable until a delay has passed, then enables and shows it. The click
 * handler is attached at once.
 */
using UnityEngine;
using Studio;

public class ButtonEventBinder : MonoBehaviour
{
    [SerializeField]
    private StudioButtonInteractable button;
    private void Start()
    {
        button.IsInteractable = false;
    }

    public void BindEvent(System.Action onClick, float delayEnableDuration)
    {
        button.IsInteractable = false;
        // Estimated time keeps the delay running while the time scale is zero. The null check
        // skips the callback if this component was destroyed first.
        LeanTween.delayedCall(gameObject, delayEnableDuration, () =>
        {
            if (this != null)
            {
                button.IsInteractable = true;
                button.gameObject.SetActive(true);
            }
        }).setUseEstimatedTime(true);

        button.AddOnClick(onClick);
    }

}
