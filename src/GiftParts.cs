using System;
using System.Collections;
using System.Collections.Generic;
using Studio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The timed free gift's window: three boxes with the gifts LocalGiftUI drew. The first box opened
/// gives its gift once its reveal animation is over; then the others show what they held and the
/// window closes.
/// </summary>
public class FreeGiftUI : MonoBehaviour
{
    const float CLOSE_SECONDS = 2f;

    public LocalGiftUI localGift;
    public GiftBox[] boxes;
    public PlaneTweener tweener;

    bool collecting;

    public void Show()
    {
        gameObject.SetActive(true);
        collecting = false;
        GiftManager.GiftReward[] rewards = localGift.Rewards;
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].Reset();
            boxes[i].Spawn();
            boxes[i].SetInteractable(true);
            boxes[i].SetReward(i, rewards[i]);
        }
        if (tweener != null)
        {
            tweener.Show();
        }
    }

    public bool Collecting()
    {
        return collecting;
    }

    /// <summary>
    /// A box was opened: the others can't be.
    /// </summary>
    public void OnSelectReward()
    {
        collecting = true;
        foreach (GiftBox box in boxes)
        {
            box.SetInteractable(false);
        }
    }

    public void GiveReward(int index, Vector3 position)
    {
        localGift.GiveSelectedGift(index, position, () =>
        {
            if (this != null)
            {
                StartCoroutine(ShowOthersAndClose());
            }
        });
    }

    IEnumerator ShowOthersAndClose()
    {
        foreach (GiftBox box in boxes)
        {
            box.ShowUncollectedReward();
        }
        yield return new WaitForSecondsRealtime(CLOSE_SECONDS);
        if (tweener != null)
        {
            tweener.Close(() => gameObject.SetActive(false));
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// The collect button of the social rewards: it holds the rewards earned and gives them when
/// tapped.
/// </summary>
public class CollectReward : MonoBehaviour
{
    public Image icon;
    public StudioText quantityText;
    public Sprite gemSprite;
    public Sprite lifeSprite;

    readonly List<StudioSocialRewarder.Reward> pending = new List<StudioSocialRewarder.Reward>();

    public bool IsRewardPending
    {
        get { return pending.Count > 0; }
    }

    void Awake()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(Collect);
        }
    }

    /// <summary>
    /// Shows the button when a reward waits.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(IsRewardPending);
        if (IsRewardPending)
        {
            StudioSocialRewarder.Reward first = pending[0];
            if (icon != null)
            {
                icon.sprite = first.type == RewardType.GOLD ? gemSprite : lifeSprite;
            }
            if (quantityText != null)
            {
                quantityText.Set(first.quantity.ToString());
            }
        }
    }

    public void Show(StudioSocialRewarder.Reward reward)
    {
        pending.Add(reward);
        Show();
    }

    public void Collect()
    {
        var rewards = new List<StudioSocialRewarder.Reward>(pending);
        pending.Clear();
        foreach (StudioSocialRewarder.Reward reward in rewards)
        {
            GiftManager.GiftType type = reward.type == RewardType.GOLD ? GiftManager.GiftType.GEMS : GiftManager.GiftType.LIFE;
            StudioSingleton<GiftManager>.Instance.GiveGift(new GiftManager.GiftReward(type, reward.quantity, ReasonLabel.FBConnect), transform.position);
        }
        gameObject.SetActive(false);
        SocialRewardsUI.RewardStatusChanged();
    }
}

/// <summary>
/// The spin wheel: eight sections of 45 degrees. Initialize readies it for the section the prize
/// was drawn for; the player's spin turns it there, telling when it is touched, when it starts and
/// where it stopped.
/// </summary>
public class LuckyWheel : MonoBehaviour
{
    const int SECTIONS = 8;
    const float SPIN_SECONDS = 4f;
    const int TURNS = 5;

    public Button spinButton;

    public bool IsSpinning { get; private set; }

    public void ForceButtonStatus(bool enable)
    {
        if (spinButton != null)
        {
            spinButton.interactable = enable;
        }
    }

    int section = -1;
    Action onTapDown;
    Action onStarted;
    Action<int> onFinished;

    public void Initialize(int section, Action onTapDown, Action onStarted, Action<int> onFinished)
    {
        if (IsSpinning)
        {
            return;
        }
        this.section = section;
        this.onTapDown = onTapDown;
        this.onStarted = onStarted;
        this.onFinished = onFinished;
        ForceButtonStatus(true);
    }

    /// <summary>
    /// The player's spin: the wheel turns once it has been readied.
    /// </summary>
    public void Spin()
    {
        if (IsSpinning || section < 0)
        {
            return;
        }
        onTapDown();
        StartCoroutine(Turn(section, onStarted, onFinished));
        section = -1;
    }

    IEnumerator Turn(int section, Action onStarted, Action<int> onFinished)
    {
        IsSpinning = true;
        ForceButtonStatus(false);
        onStarted();
        float from = transform.localEulerAngles.z;
        float to = -(360f * TURNS + section * 360f / SECTIONS);
        float passed = 0f;
        while (passed < SPIN_SECONDS)
        {
            passed += Time.unscaledDeltaTime;
            float t = Mathf.Clamp01(passed / SPIN_SECONDS);
            float eased = 1f - (1f - t) * (1f - t);
            transform.localEulerAngles = new Vector3(0f, 0f, from + (to - from) * eased);
            yield return null;
        }
        IsSpinning = false;
        ForceButtonStatus(true);
        onFinished(section);
    }
}

/// <summary>
/// Turns slowly while enabled, behind the spin wheel button when a spin is banked.
/// </summary>
public class RotatingBackground : MonoBehaviour
{
    public float degreesPerSecond = 30f;

    void Update()
    {
        transform.Rotate(new Vector3(0f, 0f, -degreesPerSecond * Time.unscaledDeltaTime));
    }
}
