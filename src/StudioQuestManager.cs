/*
 * Owns the single active quest. It loads the quest from obscured prefs on first access or on a
 * pause refresh, and generates a new one when none is stored or the stored one is outside its
 * window. Validate then caps the quest at three tasks, adding a bubble task if it has none, and
 * saves. Generation draws random tasks, drops duplicates by type and identifier, and picks a
 * random reward whose quantity depends on its gift type. Gameplay events read the activeQuest
 * field directly, so ActiveQuest or Initialize must have run before them.
 */
using System.Linq;

using UnityEngine;

using Studio;

public class StudioQuestManager : StudioSingleton<StudioQuestManager>
{
    private const string PP_KEY_ACTIVE_QUEST = "SELDAVEX.QuestManager.PP_KEY_ACTIVE_QUEST";
	private static bool IS_TEST = false;
    private StudioQuest activeQuest;

    public StudioQuest ActiveQuest
    {
        get
        {
            if (activeQuest == null)
            {
                Initialize();
            }
            return activeQuest;
        }
    }

    public void Initialize()
    {
        activeQuest = StudioJsonConvert.DeserializeObscuredPrefs<StudioQuest>(PP_KEY_ACTIVE_QUEST);
        if (activeQuest == null || !activeQuest.IsActive())
        {
            InitializeNewQuest();
        }
        Validate();
    }

    private void InitializeNewQuest()
    {
		activeQuest = new StudioQuest();
        if (IS_TEST)
        {
            CreateTestQuest();
        }
        else
        {
            // The target is 2 or 3, tried for at most 20 rounds. One round can add up to four
            // tasks, so the count may pass the target, for example reaching 4 from 1; Validate
            // keeps only the first three. If generators keep returning null or duplicates, fewer
            // tasks may result.
            for (int i = 0, target = StudioRandom.pickRandom<int>(2, 3); i < 20 && activeQuest.tasks.Count < target; i++)
            {
                if (StudioRandom.getRandomWeightageBool(50))
                {
                    AddToQuest(newBubbleTask());
                }
                if (StudioRandom.getRandomWeightageBool(20))
                {
                    AddToQuest(newStarsTask());
                }
                if (StudioRandom.getRandomWeightageBool(20))
                {
                    AddToQuest(newDragonTask());
                }
                if (StudioRandom.getRandomWeightageBool(20))
                {
                    AddToQuest(newBoostTask());
                }

            }
        }
        // The quantity that came with the drawn gift is replaced by GetMyQuantity's choice for its
        // type.
        activeQuest.reward = GiftManager.Instance.GetRandomGift(false, true, true);
        activeQuest.reward.quantity = GetMyQuantity(activeQuest.reward.type);
        activeQuest.reward.reason = ReasonLabel.QuestGift;
        Save();
    }

    /// <summary>
    /// GEMS picks from a config list, using the first-gift list while the quest gift is still the
    /// first one. LIFE gives 3, and every other type gives 1.
    /// </summary>
    private int GetMyQuantity(GiftManager.GiftType myGiftType)
    {
        switch (myGiftType)
        {
            case GiftManager.GiftType.GEMS:
                return StudioRandom.pickRandom(GiftUI.IsFirstGift(ReasonLabel.QuestGift) ? AppConfig.FirstGoldGift.GoldGiftQuest : AppConfig.GoldGiftQuest);
            case GiftManager.GiftType.LIFE:
                return 3;
            default:
                return 1;
        }
    }

	private void Validate()
    {
        if (activeQuest.tasks.Count == 0)
        {
            AddToQuest(newBubbleTask());
        }
        // GetRange keeps the first three tasks in insertion order.
        if (activeQuest.tasks.Count > 3)
        {
            activeQuest.tasks = activeQuest.tasks.GetRange(0, 3);
        }
        Save();
    }

    private void AddToQuest(StudioQuestTask task)
    {
        // Null tasks from generators that found nothing unlocked are skipped. A second task with
        // the same type and identifier is ignored even if its target differs.
        if (task != null && activeQuest.tasks != null && !activeQuest.tasks.Any(prod => prod.type == task.type && prod.identifier == task.identifier))
        {
            activeQuest.tasks.Add(task);
        }
    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        Initialize();
    }

    protected override void Save()
    {
        base.Save();
        // Writes to the same key that Initialize reads back.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY_ACTIVE_QUEST, StudioJsonConvert.Serialize(activeQuest, string.Empty));
    }

    /// <summary>
    /// Identifiers are the strings "1" to "3", matching BallBurst's id converted with ToString.
    /// </summary>
    private StudioQuestTask newBubbleTask()
    {
        return new StudioQuestTask
        {
            type = StudioQuestType.BUBBLE,
            identifier = StudioRandom.pickRandom(1, 2, 3).ToString(),
            endCounter = StudioRandom.pickRandom(200, 300, 300, 500)
        };
    }

    private StudioQuestTask newDragonTask()
    {
        StudioQuestTask task = new StudioQuestTask();
        task.type = StudioQuestType.DRAGON;
        var unlockedThemes = new System.Collections.Generic.List<EnemyTheme>();
        if (UnlockManager.Instance.IsUnlocked(EnemyTheme.Boss))
        {
            unlockedThemes.Add(EnemyTheme.Boss);
        }
        // Only the Boss theme is a candidate, so while it is locked no dragon task is made.
        if (unlockedThemes.Count == 0) return null;
        task.identifier = StudioRandom.pickRandom(unlockedThemes).ToString();
        task.endCounter = StudioRandom.pickRandom(1, 2, 2, 4, 5);
        return task;
    }

    private StudioQuestTask newBoostTask()
    {
        StudioQuestTask task = new StudioQuestTask();
        task.type = StudioQuestType.BOOST;
        var unlockedBoosts = new System.Collections.Generic.List<BoostType>();
        if (UnlockManager.Instance.IsUnlocked(BoostType.Arrow))
        {
            unlockedBoosts.Add(BoostType.Arrow);
        }

        if (UnlockManager.Instance.IsUnlocked(BoostType.Bomb))
        {
            unlockedBoosts.Add(BoostType.Bomb);
        }
        if (UnlockManager.Instance.IsUnlocked(BoostType.Magic))
        {
            unlockedBoosts.Add(BoostType.Magic);
        }
        if (UnlockManager.Instance.IsUnlocked(BoostType.Fireball))
        {
            unlockedBoosts.Add(BoostType.Fireball);
        }
        if (UnlockManager.Instance.IsUnlocked(BoostType.Snake))
        {
            unlockedBoosts.Add(BoostType.Snake);
        }
        // Identifiers come from BoostType ToString, matching what BoostUsed passes.
        if (unlockedBoosts.Count == 0) return null;
        task.identifier = StudioRandom.pickRandom<BoostType>(unlockedBoosts).ToString();
        task.endCounter = StudioRandom.pickRandom(1, 1, 2, 2, 3);
        return task;
    }

    private StudioQuestTask newStarsTask()
    {
        // Once the max unlocked level equals MAX_LEVELS, no stars task is generated.
        if (LevelPlayerPrefs.GetMaxUnlockedLevel() == ScoreManager.Instance.MAX_LEVELS) return null;
        StudioQuestTask task = new StudioQuestTask();
        task.type = StudioQuestType.STARS;
        task.identifier = StudioQuestType.STARS.ToString();
        task.endCounter = StudioRandom.pickRandom(15, 25, 40);
        return task;
    }

    private void CreateTestQuest()
    {
        StudioQuestTask task = new StudioQuestTask();
        task.type = StudioQuestType.BUBBLE;
        task.identifier = StudioRandom.pickRandom(1, 2, 3).ToString();
        task.endCounter = 25;
        AddToQuest(task);
    }

    public void BallBurst(int id)
    {
        activeQuest.UpdateTask(StudioQuestType.BUBBLE, id.ToString());
    }

    public void KilledDragon(EnemyTheme dragon)
    {
        activeQuest.UpdateTask(StudioQuestType.DRAGON, dragon.ToString());
    }

    public void LevelWon(int stars)
    {
        // A win with 0 stars still adds 1, and a value of 5 adds 3; the clamped value is the count
        // added.
        stars = Mathf.Clamp(stars, 1, 3);
        activeQuest.UpdateTask(StudioQuestType.STARS, StudioQuestType.STARS.ToString(), stars);
    }

    public void BoostUsed(BoostType boost)
    {
        activeQuest.UpdateTask(StudioQuestType.BOOST, boost.ToString(), 1);
    }
}
