/*
 * On the first click, loads the FbGiftsUI prefab from Resources by type name, parents it hidden,
 * and gives it this button's Animation; every click then shows that same panel.
 */
using UnityEngine;
using Studio;

[System.Obsolete("fb gifts are deprecated")]
public class FbGiftButton : StudioButtonInteractable
{
	// Use this for initialization
	void Start ()
    {
		// The button animates only if app requests are pending when it starts.
		GetComponent<Animation>().enabled = SA.Common.Pattern.Singleton<SPFacebook>.Instance.AppRequests.Count > 0;
    }
    public Transform parent;
    FbGiftsUI fbGiftUI;
    string resourceName = typeof(FbGiftsUI).Name;

    protected override void OnClick()
    {
        base.OnClick();
        if (fbGiftUI == null)
        {
            var gObj = Instantiate(Resources.Load(resourceName)) as GameObject;
            gObj.transform.SetParent(parent, false);
            gObj.name = resourceName;
            gObj.SetActive(false);

            fbGiftUI = gObj.GetComponent<FbGiftsUI>();
            fbGiftUI.giftButtonAnimator = GetComponent<Animation>();
        }
        fbGiftUI.gameObject.SetActive(true);
    }
}
