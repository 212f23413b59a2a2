/*
 * Shows bonus-level popups under one parent transform and hands out the bonus reward. Whether a
 * reward is pending is read from BonusLevelManager once in Awake, so Start can open the collect
 * popup when the scene begins. GiveBonusLevelReward later clears the award and gives each gift.
 * After the last gift it closes and destroys the popup and resets the cached flag.
 */
using System.Collections.Generic;
using Studio;
using UnityEngine;

public class BonusUIController : StudioSingletonScene<BonusUIController> {
  private const string BONUS_PREROLL_RESOURCE = "BonusLevelPreroll[Off]";
  private const string BONUS_REWARD_POPUP_RESOURCE = "BonusCollectUI[Off]";

  [SerializeField] private Transform popupParent = null;
  /// <summary>
  /// Created on the first ShowPreRoll call and reused afterwards.
  /// </summary>
  private GameObject bonusPreRoll = null;
  private GameObject bonusCollectPopUp = null;
  private bool isAnyRewardAvailable; 

  private void Awake() {
    base.Awake();
    // Cached once. IsAnyRewardAvailable and ShowCollectReward use this copy, which only the final
    // callback in GiveBonusLevelReward resets.
    isAnyRewardAvailable = StudioSingleton<BonusLevelManager>.Instance.IsRewardAvailable();
  }

  private void Start() {
    ShowCollectReward();
  }

  /* Show pre-roll for Bonus Level */
  public void ShowPreRoll() {
    if (bonusPreRoll == null) {
      bonusPreRoll = Instantiate(Resources.Load(BONUS_PREROLL_RESOURCE)) as GameObject;
      bonusPreRoll.name = BONUS_PREROLL_RESOURCE;
      bonusPreRoll.transform.SetParent(popupParent, false);
      bonusPreRoll.SetActive(false);
    }
    bonusPreRoll.SetActive(true);
  }

  /* Show Reward collection popup after bonus level */
  public void ShowCollectReward() { 
    if (isAnyRewardAvailable == false) return;
    // A new instance is loaded on every call. It starts inactive, and CollectBonusRewardUI.Show
    // activates it after filling in the reward values.
    bonusCollectPopUp = Instantiate(Resources.Load(BONUS_REWARD_POPUP_RESOURCE)) as GameObject;
    bonusCollectPopUp.name = BONUS_REWARD_POPUP_RESOURCE;
    bonusCollectPopUp.transform.SetParent(popupParent, false);
    bonusCollectPopUp.SetActive(false);
    CollectBonusRewardUI collectUi = bonusCollectPopUp.GetComponent<CollectBonusRewardUI>();
    collectUi.Show(StudioSingleton<BonusLevelManager>.Instance.GetBonusLevelReward());
  }

  public bool IsAnyRewardAvailable() {
    return isAnyRewardAvailable;
  }

  /* Gives Reward after bonus level */
  public void GiveBonusLevelReward(Vector3 coinPosition, Vector3 boosterPosition) {
    // Fetched before ClearAward runs; the loop then works only from this local list.
    List<GiftManager.GiftReward> rewards = StudioSingleton<BonusLevelManager>.Instance.GetBonusLevelReward();
    StudioSingleton<BonusLevelManager>.Instance.ClearAward();
    for (int i = 0; i < rewards.Count; i++) {
      // Gem rewards fly to coinPosition and all others to boosterPosition. Only the last gift gets
      // a completion callback, so with three rewards, indices 0 and 1 pass null.
      StudioSingleton<GiftManager>.Instance.GiveGift(rewards[i], rewards[i].type == GiftManager.GiftType.GEMS ? coinPosition : boosterPosition, i < rewards.Count - 1 ? (System.Action)null : () => {
        // The popup is closed and destroyed once, from the last gift's completion callback.
        bonusCollectPopUp.GetComponent<PlaneTweener>().Close(() => {
          isAnyRewardAvailable = false;
          Destroy(bonusCollectPopUp);
          bonusCollectPopUp = null;
        });
      });
    }
  }

  /* when player play bonus level by spending gems */
  public void PaidPlayBonusLevel() {
    StudioSingleton<BonusLevelManager>.Instance.PaidBonusLevel();
  }

  /* when player start playing bonus level */
  public void PlayBonusLevel() {
    StudioSingleton<BonusLevelManager>.Instance.BonusLevelStarted(true);
  }
}
