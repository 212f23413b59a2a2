/*
 * Deactivates its object on enable whenever GiftSharingManager reports no gift can be awarded,
 * which with the current CanAwardGift is every time.
 */
using UnityEngine;

public class GiftSharingIcon : MonoBehaviour {
    
    void OnEnable()
    {
        gameObject.SetActive(GiftSharingManager.Instance.CanAwardGift());
    }
}
