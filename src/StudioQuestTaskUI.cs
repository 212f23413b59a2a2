/*
 * Fills one quest row. SetTaskData picks the icon and localized mission text from the task's type
 * and identifier. Initialize then sets the progress bar's range to the target and its value to the
 * counter, shows either the completed label or a counter/target text, and activates the row.
 * Bubble identifiers other than "1" to "3" leave the icon and mission unchanged.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class StudioQuestTaskUI : MonoBehaviour
{
    [SerializeField] private ProgressBar_Controller fill;
    
    public Image icon;

    public StudioText mission;

    public StudioText progress;

    public void Initialize(StudioQuestTask task)
    {
        SetTaskData(task);
        fill.MaxRange = task.endCounter;
        fill.CurValue = task.counter;
        if (task.IsCompleted())
        {
            progress.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_COMPLETED));
            // The counter can overshoot, for example 320 of 300, so the bar is pinned at the
            // target.
            fill.CurValue = task.endCounter;
        }
        else
        {
            // For example, a counter of 120 with a target of 300 shows "120/300".
            progress.Set(task.counter + "/" + task.endCounter);
        }
        gameObject.SetActive(true);
    }

    private void SetTaskData(StudioQuestTask task)
    {
        if (task.type == StudioQuestType.BUBBLE)
        {
            switch (task.identifier)
            {
                // Each bubble identifier maps to the sprite index one below it: "1" uses index 0,
                // "3" uses index 2.
                case "1":
                    icon.sprite = BubbleHolder.Instance.BubbleSprites[0];
                    mission.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_QUEST_POP_YELLOW_BUBBLE, task.endCounter));
                    break;
                case "2":
                    icon.sprite = BubbleHolder.Instance.BubbleSprites[1];
                    mission.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_QUEST_POP_PINK_BUBBLE, task.endCounter));
                    break;
                case "3":
                    icon.sprite = BubbleHolder.Instance.BubbleSprites[2];
                    mission.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_QUEST_POP_GREEN_BUBBLE, task.endCounter));
                    break;
            }
        }
        else if (task.type == StudioQuestType.BABY_BIRD)
        {
            // ToEnum parses the identifier back into the enum, which works because identifiers are
            // stored as enum names.
            RescueBirdTheme rescue = task.identifier.ToEnum<RescueBirdTheme>();
            icon.sprite = SpriteLoader.Instance.GetBabyBirdIcon(rescue);
            mission.Set(string.Format("{0} {1} {2}", TextStrings.Get(Google2u.Localization.rowIds.ID_RESCUE), task.endCounter, rescue.GetName()));
        }
        else if (task.type == StudioQuestType.BOOST)
        {
            BoostType boost = task.identifier.ToEnum<BoostType>();
            icon.sprite = SpriteLoader.Instance.GetBoostIconSprite(boost);
            mission.Set(string.Format("{0} {1} {2} {3}", TextStrings.Get(Google2u.Localization.rowIds.ID_USE), task.endCounter, boost.GetName(), TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST)));
        }
        else if (task.type == StudioQuestType.DRAGON)
        {
            // Dragon identifiers come from EnemyTheme ToString, so they parse back the same way.
            EnemyTheme dragon = task.identifier.ToEnum<EnemyTheme>();
            icon.sprite = SpriteLoader.Instance.GetDragonIcon(dragon);
            mission.Set(string.Format("{0} {1} {2} {3}", TextStrings.Get(Google2u.Localization.rowIds.ID_KILL), task.endCounter, dragon.GetName(), TextStrings.Get(Google2u.Localization.rowIds.ID_DRAGON)));
        }
        else if (task.type == StudioQuestType.STARS)
        {
            icon.sprite = SpriteLoader.Instance.others.questStar;
            // The localized text set on the next line replaces this one, so only the localized
            // text is shown.
            mission.Set("Collect " + task.endCounter + " stars");
            mission.Set(string.Format("{0} {1} {2}", TextStrings.Get(Google2u.Localization.rowIds.ID_COLLECT), task.endCounter, TextStrings.Get(Google2u.Localization.rowIds.ID_STARS)));
        }
    }
}
