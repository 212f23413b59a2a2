/*
 * Shows the reward box attached to one map level and plays its locked, opening or unlocked
 * animation from the player's progress. When the level just after it has newly been unlocked and
 * its reward is not yet taken, it registers a callback with ShowAdPopup that starts OpenBox.
 * Playing "Claimed" through PlayAnim grants random gems, marks the reward received, and two
 * seconds later calls the action ShowAdPopup returned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Studio;

public class MapAchievementBox : MonoBehaviour
{
    [SerializeField]
    Animator animator;
    public const float OPENING_TIME = 2.5f;

    [SerializeField]
    SpriteRenderer[] achieveBoxParts;
    [SerializeField]
    int[] openSortingOrder;
    [SerializeField]
    int[] unlockedSortingOrder;
    StudioMapAchievement myAchievement;

    int myLevel;

    System.Action onUnlock;
    public void Initialize(int level)
    {
        myLevel = level;
        myAchievement = StudioMapAchievementManager.Instance.GetAchievement(level);
        Refresh();
    }
    void OnEnable()
    {
        SetAnimationState();
        // Re-reads the achievement on every enable with the stored level, which is 0 until
        // Initialize has run.
        Initialize(myLevel);
    }
    void Refresh()
    {
        if (myAchievement == null)
            return;

        // For a box on level 10: highest unlocked 10 or lower plays the locked animation; 11, with
        // 11 newly unlocked and the reward pending, takes the opening path; anything else plays
        // the unlocked animation.
        if (UnlockManager.Instance.MaxLevelUnlocked <= myAchievement.Level)
        {
            PlayAnim(myAchievement.LockedAnim);

        }
        else if (!hasOpened && UnlockManager.Instance.MaxLevelUnlocked == myAchievement.Level + 1 
            && LevelSelectController.NewUnlockedLevel == myAchievement.Level + 1 
            && !LevelSelectController.NewLevelRewardReceived )
        {
            if(!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            // The opening waits until ShowAdPopup runs the given function; the returned action is
            // kept and invoked two seconds after the claim.
            onUnlock = ShowAdPopup.Instance.SetUnlockingFunction(() =>
            {
                StartCoroutine(OpenBox());
            });    
        }
        else
        {
            PlayAnim(myAchievement.UnlockedAnim);
        }

    }


    void GiveReward()
    {
        //give rewards
        var reward = myAchievement.RewardGems.pickRandom();
        GiftManager.Instance.AddGems(reward,ReasonLabel.AchievementBoxGift, transform.position);

        // Set after the gems are added, so Refresh no longer takes the opening path for this
        // unlock.
        LevelSelectController.NewLevelRewardReceived = true;
    }

    void PlayAnim(string animName, bool loop = true)
    {
        if (this != null && animator != null)
        {
            animator.Play(animName);
        }

        if (animName == "Claimed") 
        {
            GiveReward();
            
            animator.Play(animName);
            
            StudioTween.Instance.Delay(2f, () =>
            {
                if (onUnlock != null)
                    onUnlock();
            });

        }

        // "Reveal" switches straight to "Claimed" on the animator without going through the reward
        // branch above.
        if (animName == "Reveal")
            animator.Play("Claimed");
    }

    void SetAnimationState()
    {
    }
    void SpineAnimationState_Complete(Spine.TrackEntry trackEntry)
    {
    }
    bool hasOpened = false;
   IEnumerator  OpenBox()
    {
        hasOpened = true;

        //wait for Map Unlock animation to finish
        yield return new WaitForSeconds(1f);

        PlayAnim(myAchievement.OpeningAnim, false);
    
    }
   
    /// <summary>
    /// Stopping coroutines drops a pending OpenBox if the box is hidden during its one-second wait.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Moves every part to the UI layer with openSortingOrder, or back to Default with
    /// unlockedSortingOrder; both arrays are indexed alongside achieveBoxParts and must be at least
    /// as long.
    /// </summary>
    void UpdateSortingOrder(bool up)
    {
        for (int i = 0; i < achieveBoxParts.Length; i++)
        {
            achieveBoxParts[i].sortingLayerName = up ? "UI" : "Default";
            achieveBoxParts[i].sortingOrder = up ? openSortingOrder[i] : unlockedSortingOrder[i];
        }
    }
}
