/*
 * Hides a boost button on enable when it is marked unlockedOnly and its boost is still locked,
 * skipping that check in test builds, and can also set the button's Image to the boost icon.
 */
using UnityEngine;
using Studio;
using UnityEngine.UI;
public class BoostItem : MonoBehaviour
{
    public BoostType me;
    public bool unlockedOnly;
    public bool setMyIcon;
 
    void OnEnable()
    {
        if (!AppConfig.TEST && unlockedOnly && !StudioSingleton<UnlockManager>.Instance.IsUnlocked(me))
        {
            gameObject.SetActive(false);
        }
 
        if (setMyIcon)
            GetComponent<Image>().sprite = StudioSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(me);
    }
}
