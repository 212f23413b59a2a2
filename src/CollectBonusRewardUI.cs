/*
 * Fills the post-bonus reward popup with gem and booster amounts, then shows it. Its collect
 * button hands the two groups' positions to BonusUIController as the targets for the gift effects.
 */
using System.Collections.Generic;
using Studio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CollectBonusRewardUI : MonoBehaviour {
  [SerializeField] private GameObject coinGroup = null;
  [SerializeField] private GameObject boosterGroup = null;
  [SerializeField] private Image boosterImg = null;
  [SerializeField] private TextMeshProUGUI coinCountTxt = null;
  [SerializeField] private TextMeshProUGUI boosterCountTxt = null;
  [SerializeField] private UnicodeManualText timerText = null;

  /* Show result of reward in the UI */
  public void Show(List<GiftManager.GiftReward> rewards) {
    for (int i = 0; i < rewards.Count; i++) {
      // Zero-quantity rewards are skipped, so their group's active state is left as it was.
      if (rewards[i].quantity == 0) continue;
      if (rewards[i].type == GiftManager.GiftType.GEMS) {
        coinCountTxt.text = rewards[i].quantity.ToString();
        coinGroup.SetActive(true);
      } else {
        // With several non-gem rewards, the last one's icon and count are shown.
        boosterImg.sprite = StudioSingleton<GiftManager>.Instance.GetGiftIcon(rewards[i].type);
        boosterCountTxt.text = rewards[i].quantity.ToString();
        boosterGroup.SetActive(true);
      }
    }
    gameObject.SetActive(true);
  }

  public void BtnCollectReward() {
    StudioSingletonScene<BonusUIController>.Instance.GiveBonusLevelReward(coinGroup.transform.position, boosterGroup.transform.position);
  }
}
