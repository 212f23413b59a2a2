/*
 * Quest popup. On enable it hides every task row, fills one row per task of the active quest, then
 * CheckQuest sets the reward button, the result labels, the footer prefix, the popup height and
 * the reward display from the quest's state. ClaimReward marks the quest awarded, hands the reward
 * to GiftManager and refreshes the view. Each StudioUpdate tick writes the prefix followed by the
 * remaining time into the footer.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;
using rowIds = Google2u.Localization.rowIds;

public class StudioQuestUI : StudioUpdater
{

    private StudioQuest quest
    {
        get { return StudioQuestManager.Instance.ActiveQuest; }
    }

    public StudioQuestTaskUI[] taskList;

    public Image rewardIcon;

    public StudioText collectWinText;

    public StudioText rewardQuantity;

    public Button rewardButton;

    public StudioText footerText;

    public Transform rewardSpawnPoint;

    [SerializeField] private RectTransform popupPosition;

    [SerializeField] private StudioText collectedWinText;
    
    private string preFixFooter = string.Empty;

    /// <summary>
    /// This only logs. The manager's Validate caps quests at three tasks, so three rows cover every
    /// quest it produces.
    /// </summary>
    private void EnsureTaskItems(int size)
    {
        if (taskList.Length < size)
        {
            StudioLog.Error("Quest have more than planned [" + taskList.Length + "] items :" + size);
        }
    }

    private void DeActiveAll()
    {
        foreach (StudioQuestTaskUI taskItem in taskList)
        {
            taskItem.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        base.OnEnable();
        DeActiveAll();
        if (quest != null)
        {
            int i = 0;
            EnsureTaskItems(quest.tasks.Count);
            foreach (StudioQuestTask task in quest.tasks)
            {
                taskList[i++].Initialize(task);
            }
            CheckQuest();
        }
    }

    private void CheckQuest()
    {
        rowIds resultId = rowIds.ID_WIN;
        preFixFooter = TextStrings.Get(rowIds.ID_NEXT_IN);
        // There are three states. Awarded gives a disabled button with the "awarded" label.
        // Completed but unclaimed enables the button with "collect". Otherwise the button is
        // disabled with "collect", and the footer switches to the "ending in" prefix.
        if (quest.IsAwarded)
        {
            rewardButton.interactable = false;
            resultId = rowIds.ID_AWARDED;
        }
        else if (quest.IsCompleted())
        {
            rewardButton.interactable = true;
            resultId = rowIds.ID_COLLECT;
        }
        else
        {
            rewardButton.interactable = false;
            resultId = rowIds.ID_COLLECT;
            preFixFooter = TextStrings.Get(rowIds.ID_ENDING_IN);
        }
        // The popup height follows the task count: 1 task gives 430, 2 give 530, and 3 or more
        // give 660.
        if (quest.tasks.Count == 1)
        {
            popupPosition.anchoredPosition = new Vector2(0, 430);
        }
        else if (quest.tasks.Count == 2)
        {
            popupPosition.anchoredPosition = new Vector2(0, 530);
        }
        else
        {
            popupPosition.anchoredPosition = new Vector2(0, 660);
        }
        preFixFooter = preFixFooter + " ";
        collectWinText.Set(TextStrings.Get(resultId));
        collectedWinText.Set(TextStrings.Get(resultId));
        // Exactly one of the two labels is visible: collectWinText only while the reward can be
        // claimed, collectedWinText the rest of the time.
        collectWinText.gameObject.SetActive(quest.IsCompleted() && !quest.IsAwarded);
        collectedWinText.gameObject.SetActive(!collectWinText.gameObject.activeSelf);
        rewardIcon.sprite = SpriteLoader.Instance.GetQuestGiftIcon(quest.reward.type);
        // A quantity of 0 or 1 is shown as "1".
        rewardQuantity.Set(quest.reward.quantity > 1 ? quest.reward.quantity.ToString() : "1");
    }

    public void ClaimReward()
    {
        // The button is disabled first so a second tap cannot grant the reward again before
        // CheckQuest reruns.
        rewardButton.interactable = false;
        quest.IsAwarded = true;
        GiftManager.Instance.GiveGift(StudioQuestManager.Instance.ActiveQuest.reward);
        CheckQuest();
    }

    protected override void StudioUpdate()
    {
        base.StudioUpdate();
        footerText.Set(preFixFooter + quest.GetTimeRemaining().ToStudioString());
    }
}
