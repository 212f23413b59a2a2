/*
 * Each time the object is enabled, shows one group of objects and hides another depending on
 * whether myBoost is unlocked. Unlocks made while it was hidden show up on the next enable.
 */
using UnityEngine;

public class BoosterInfoUI : MonoBehaviour
{
    [SerializeField]
    private BoostType myBoost;
    [SerializeField]
    private GameObject[] enableWithBoost;

    [SerializeField]
    private GameObject[] disableWithBoost;

    private void OnEnable()
    {
        bool isUnlocked = UnlockManager.Instance.IsUnlocked(myBoost);
        for (int i = 0; i < enableWithBoost.Length; i++)
        {
            enableWithBoost[i].SetActive(isUnlocked);
        }

        for (int i = 0; i < disableWithBoost.Length; i++)
        {
            disableWithBoost[i].SetActive(!isUnlocked);
        }
    }
}
