/*
 * A quest map button that loads the quest UI prefab from Resources on its first click and shows
 * it. On enable it gives itself and every child Image a locked or unlocked material. It also
 * disables the button while the highest unlocked level is below the quest unlock level, unless
 * AppConfig.TEST is set.
 */
using UnityEngine;
using Studio;
using System.Collections.Generic;
using UnityEngine.UI;

public class QuestButton : CancelAutoPlayButton {

    public Transform parent;
    private StudioQuestUI questUI;

    string resourceName = "StudioQuestUI";

    [SerializeField]
    private Material unlockMaterial;
    [SerializeField]
    private Material lockMaterial;

    void OnEnable() {
        base.OnEnable ();
        bool isLocked = !AppConfig.TEST && UnlockManager.Instance.MaxLevelUnlocked < UnlockManager.QuestUnlockLevel;
        // Passing true includes inactive children; the null check below covers GetComponent
        // finding no Image on this object.
        List<Image> images = new List<Image>(GetComponentsInChildren<Image>(true));
         images.Add(GetComponent<Image>());
         images.ForEach(x=>
         {
             if(x != null)
                 x.material = isLocked ? lockMaterial : unlockMaterial;
         });
        button.enabled = !isLocked;
    }

    protected override void OnClick () {
        float waitTime = 0f;
        base.OnClick ();

        StudioGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", "MapQuest", -1, null, null, null, false);
        StudioFirebaseAnalytics.SendButtonHit("Quest", "MapButton");
        if (questUI == null) {
            GameObject obj = (Instantiate(Resources.Load(resourceName)) as GameObject);
            obj.name = resourceName;
            obj.transform.SetParent(parent, false);
            obj.SetActive(false);
            questUI = obj.GetComponent<StudioQuestUI>();
            // A freshly created UI is shown after 0.25 seconds; an existing one is shown after a
            // zero delay.
            waitTime = 0.25f;
        }
        LeanTween.delayedCall(gameObject, waitTime, () => {
            questUI.gameObject.SetActive(true);
        });
    }
}
