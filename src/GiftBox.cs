/*
 * Shows one gift box that reveals its assigned reward through an Animator and passes it to the
 * gift UI. One second after Start it tries to collect; collecting sets "reveal" and notifies the
 * gift UI, then an animation event gives the reward at the box's position and marks it collected.
 * Reset hides the box and clears its index and collected flag before SetReward assigns another.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftBox : MonoBehaviour
{
    [SerializeField]
    private FreeGiftUI freeGiftUI;
    [SerializeField]
    private Animator animController;
    [SerializeField]
    private GameObject rewardObj;
    [SerializeField]
    private Image rewardImage;
    [SerializeField]
    private TextMeshProUGUI rewardQuantityText;
    [SerializeField]
    private Button button;

    private bool collected = false;

    /// <summary>
    /// -1 means no reward is assigned yet.
    /// </summary>
    int myRewardIndex = -1;
    public int MyRewardIndex
    {
        get { return myRewardIndex; }
    }

    private void Start()
    {
        Debug.Log("Start IS");
        StartCoroutine(GiveGift());
    }

    System.Collections.IEnumerator GiveGift()
    {
        yield return new WaitForSeconds(1f);
        OnCollectReward();
    }

    public void Spawn()
    {
        gameObject.SetActive(true);
    }

    public void SetInteractable(bool value)
    {
        button.interactable = value;
    }

    public void ShowUncollectedReward()
    {
        if (collected) return;
        animController.SetBool("reveal_without_flash", true);
    }

    public void Reset()
    {
        gameObject.SetActive(false);
        transform.localEulerAngles = Vector3.zero;
        collected = false;
        myRewardIndex = -1;
    }

    public void SetReward(int index, GiftManager.GiftReward giftReward)
    {
        myRewardIndex = index;
        // A quantity of 1 shows no number; 3 shows "3".
        rewardQuantityText.text = giftReward.quantity == 1 ? string.Empty : giftReward.quantity.ToString();
        rewardImage.sprite = Studio.StudioSingleton<GiftManager>.Instance.GetGiftIcon(giftReward.type);
        // The reward art stays hidden until the animation calls AnimEvent_ShowUncollectedReward.
        rewardObj.SetActive(false);
    }

    public void OnCollectReward()
    {
        // Does nothing while the gift UI reports a collection in progress.
        if (freeGiftUI.Collecting()) return;

        animController.SetBool("reveal", true);
        freeGiftUI.OnSelectReward();
    }

    void AnimEvent_GiveSelectedReward()
    {
        freeGiftUI.GiveReward(MyRewardIndex, this.transform.position);
        animController.SetBool("reveal", false);
        collected = true;
    }

    void AnimEvent_ShowUncollectedReward()
    {
        rewardObj.SetActive(true);
    }
}
