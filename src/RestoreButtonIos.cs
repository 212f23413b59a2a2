/*
 * Exists only on iPhone players: Awake destroys it on other platforms, and a click asks the in-app
 * purchase client to restore purchases.
 */
using UnityEngine;
using Studio;

public class RestoreButtonIos : StudioButtonInteractable {
    private void Awake()
    {
        base.Awake();
        if (Application.platform != RuntimePlatform.IPhonePlayer) {
            Destroy(gameObject);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        UM_InAppPurchaseManager.Client.RestorePurchases();
    }
}
