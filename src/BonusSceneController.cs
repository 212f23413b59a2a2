/*
 * Drives the bonus round's on-screen parts: the top panel with the booster icon, the time bar, and
 * the counters for time, coins and boosts. When a reward bubble bursts, ShowRewardReceiveEffect
 * flies an icon from the burst position to the matching counter. On arrival it runs a callback
 * that updates the number and plays that counter's scale tween. BonusGameplayController calls
 * UpdateTimer every frame and the On...Collected methods for each reward.
 */
using System;
using System.Collections.Generic;
using Studio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BonusSceneController : MonoBehaviour
{
    [SerializeField]
    private TweenMe topPanel;

    [SerializeField]
    private GameObject levelCompleteMenu;
    
    [SerializeField]
    private ProgressBar_Controller timerBar;

    [SerializeField]
    private GameObject rewardPrefab;
    [SerializeField]
    private Transform canvasUI;

    [SerializeField]
    private Image selectBoostImg;
    
    public TweenScale coinObj;
    public TweenScale boostObj;
    public TweenScale timerObj;

    private TextMeshProUGUI timerTxt;
    private TextMeshProUGUI boostTxt;
    private TextMeshProUGUI coinTxt;

    private bool isTopPanelActive;

    public List<GameObject> rewardInstances;


    private void Start()
    {
        // The counter texts are looked up only once, here, so each of the three tween objects
        // needs a TextMeshProUGUI child.
        timerTxt = timerObj.GetComponentInChildren<TextMeshProUGUI>();
        boostTxt = boostObj.GetComponentInChildren<TextMeshProUGUI>();
        coinTxt = coinObj.GetComponentInChildren<TextMeshProUGUI>();
    }

    public void QuitAndGoHome()
    {
        StudioSingletonScene<GameSceneController>.Instance.GoToHomeScene();
    }

    public void UpdateTimer(float t)
    {
        float maxTime = StudioSingletonScene<BonusGameplayController>.Instance.bonusLevelPlayTime;
        float backCount = maxTime - t;
        // The bar shows the fraction remaining, while the text shows elapsed seconds: at 15 s of a
        // 60 s round the bar is at 0.75.
        float percentRemain = backCount / maxTime;
        timerBar.CurValue = percentRemain;
        timerTxt.text = StudioStringLib.GetTimeStringFromSeconds((int)t);
    }

    public void OnTimeCollected(Vector3 position)
    {
        // The time counter needs no number update in the callback, since UpdateTimer rewrites it
        // every frame.
        ShowRewardReceiveEffect(StudioSingletonSafe<SpriteLoader>.Instance.others.bonusLevelTimer, position, timerTxt, delegate
        {
            timerObj.StartTween();
        });
    }

    public void OnCoinCollected(int count, Vector3 position)
    {
        ShowRewardReceiveEffect(StudioSingleton<GiftManager>.Instance.GetGiftIcon(GiftManager.GiftType.GEMS), position, coinTxt, delegate
        {
            // The count is written only when the icon lands, so the number changes together with
            // the tween.
            coinTxt.text = count.ToString();
            coinObj.StartTween();
        });
    }

    public void OnBoostCollected(int count, Vector3 position)
    {
        ShowRewardReceiveEffect(StudioSingleton<GiftManager>.Instance.GetGiftIcon(StudioSingleton<BonusLevelManager>.Instance.SelectedBoosterGift), position, boostTxt, delegate
        {
	        boostTxt.text = count.ToString();

            boostObj.StartTween();
        });
    }

    public void SetTopAndBottom()
    {
        selectBoostImg.sprite = StudioSingleton<GiftManager>.Instance.GetGiftIcon(StudioSingleton<BonusLevelManager>.Instance.SelectedBoosterGift);

        ShowTopPanel(true, true);
    }

    public void ShowTopPanel(bool show, bool tween)
    {
        if (tween)
            StudioSingletonScene<GameSceneController>.Instance.ShowPanel(show, ref topPanel, ref isTopPanelActive);
        else
            topPanel.gameObject.SetActive(show);
    }

    private GameObject GetActiveRewardObj()
    {
        for (int i = 0; i < rewardInstances.Count; i++)
        {
            if (rewardInstances[i].activeInHierarchy)
                return rewardInstances[i];
        }

        GameObject tempInstance = Instantiate(rewardPrefab, canvasUI);

        rewardInstances.Add(tempInstance);

        return tempInstance;
    }

    public void ShowRewardReceiveEffect(Sprite sprite, Vector3 startPosition, TextMeshProUGUI countText, Action onMoveComplete)
    {
        // Creates a new instance for each reward, placed at the burst position under canvasUI; its
        // second child (index 1) carries the icon image.
        GameObject instance = Instantiate(rewardPrefab, canvasUI);
        instance.transform.position = startPosition;
        instance.transform.rotation = Quaternion.identity;
        
        instance.transform.GetChild(1).GetComponent<Image>().sprite = sprite;

        MoveMe t = instance.GetComponent<MoveMe>();
        // The icon travels for 0.75 s toward the counter's transform.
        t.travelTime = .75f;
        t.destination = countText.transform;
        t.transform.localScale = Vector3.one;

        t.Show(1,delegate
        {
            onMoveComplete();
        });
    }
}
