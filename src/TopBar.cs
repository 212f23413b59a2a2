/*
 * Lifts this canvas above others while a gift is shown: ShowGift turns on sorting override with
 * the serialized layer and order and disables the raycaster, so the bar ignores clicks. A counter
 * pairs the calls, and Reset restores normal sorting and input only when the counter drops to
 * zero.
 */
using UnityEngine;

public class TopBar : MonoBehaviour {

    Canvas myCanvas;
    UnityEngine.UI.GraphicRaycaster rayCaster;
    int counter;

    [SerializeField] string sortingLayerName = "UI";
    [SerializeField] int sortingOrder = 103;

    void Awake()
    {
        myCanvas = GetComponent<Canvas>();
        rayCaster = GetComponent<UnityEngine.UI.GraphicRaycaster>();
        Reset();
    }

    public void ShowGift()
    {
        counter++;
        myCanvas.overrideSorting = true;
        myCanvas.sortingLayerName = sortingLayerName;
        myCanvas.sortingOrder = sortingOrder;
        rayCaster.enabled = false;
    }

    public void Reset()
    {
        // The clamp makes the Reset in Awake and any extra Resets stop at 0; two ShowGift calls
        // need two Resets before the bar is restored.
        counter = Mathf.Max(0,counter-=1);

        if (counter <= 0)
        {
            myCanvas.overrideSorting = false;
            rayCaster.enabled = true;
        }
    }
}
