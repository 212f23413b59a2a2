/*
 * Reports one-time level milestones to Google Analytics and Firebase. The set of goals already
 * sent is loaded lazily from ObscuredPrefs as JSON, and it is written back when Save runs.
 * CompletedLevel maps level 1 and each multiple of 100 up to 2000 to a goal. SendGoal sends a goal
 * only if it is not yet in the set, so each milestone is reported once per saved state.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Goal achievemnts.
/// </summary>
public class GoalManager : Studio.StudioSingleton<GoalManager>
{
    /// <summary>
    /// Stays null until Initialize runs; SendGoal depends on that having happened.
    /// </summary>
    List<OneTimeGoals> alreadyAchieved;

    /// <summary>
    /// Newtonsoft serializes enum values as numbers by default, so the saved list holds the
    /// members' positions. Reordering or inserting members would change what stored data means.
    /// </summary>
    enum OneTimeGoals
    {
        COMPLETE_LEVEL_0001,

        COMPLETE_LEVEL_0100,
        COMPLETE_LEVEL_0200,
        COMPLETE_LEVEL_0300,
        COMPLETE_LEVEL_0400,
        COMPLETE_LEVEL_0500,
        COMPLETE_LEVEL_0600,
        COMPLETE_LEVEL_0700,
        COMPLETE_LEVEL_0800,
        COMPLETE_LEVEL_0900,
        COMPLETE_LEVEL_1000,
        COMPLETE_LEVEL_1100,
        COMPLETE_LEVEL_1200,
        COMPLETE_LEVEL_1300,
        COMPLETE_LEVEL_1400,
        COMPLETE_LEVEL_1500,
        COMPLETE_LEVEL_1600,
        COMPLETE_LEVEL_1700,
        COMPLETE_LEVEL_1800,
        COMPLETE_LEVEL_1900,
        COMPLETE_LEVEL_2000,
    }

    private const string PP_KEY = "AchievedGoals";

    private bool isInited;

    /// <summary>
    /// On the first run it stores an empty list so the key exists, then always reads the list back
    /// from prefs. Later calls return at once because of isInited.
    /// </summary>
    void Initialize()
    {
        if (!isInited)
        {
            if (!ObscuredPrefs.HasKey(PP_KEY))
            {
                alreadyAchieved = new List<OneTimeGoals>();
                SavePrefabs();
            }

            alreadyAchieved = Newtonsoft.Json.JsonConvert.DeserializeObject<List<OneTimeGoals>>(ObscuredPrefs.GetString(PP_KEY));
            isInited = true;
        }
    }

    public void GameOpened()
    {
        Initialize();
    }

    /// <summary>
    /// Only level 1 and the levels 100, 200 … 2000 send a goal; any other level does nothing. From
    /// 100 on, the second argument is level divided by 10000, so 1500 gives 0.15.
    /// </summary>
    public void CompletedLevel(int level)
    {
        Initialize();
        if (level == 1) // Complete first level
        {
            SendGoal(OneTimeGoals.COMPLETE_LEVEL_0001);
        }
        else
            if (level == 100)
            {
                SendGoal(OneTimeGoals.COMPLETE_LEVEL_0100, 0.01f);
            }
            else
                if (level == 200)
                {
                    SendGoal(OneTimeGoals.COMPLETE_LEVEL_0200, 0.02f);
                }
                else
                    if (level == 300)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_0300, 0.03f);
                    }
                    else if (level == 400)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_0400, 0.04f);
                    }
                    else if (level == 500)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_0500, 0.05f);
                    }
                    else if (level == 600)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_0600, 0.06f);
                    }
                    else if (level == 700)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_0700, 0.07f);
                    }
                    else if (level == 800)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_0800, 0.08f);
                    }
                    else if (level == 900)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_0900, 0.09f);
                    }
                    else if (level == 1000)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1000, 0.1f);
                    }
                    else if (level == 1100)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1100, 0.11f);
                    }
                    else if (level == 1200)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1200, 0.12f);
                    }
                    else if (level == 1300)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1300, 0.13f);
                    }
                    else if (level == 1400)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1400, 0.14f);
                    }
                    else if (level == 1500)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1500, 0.15f);
                    }
                    else if (level == 1600)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1600, 0.16f);
                    }
                    else if (level == 1700)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1700, 0.17f);
                    }
                    else if (level == 1800)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1800, 0.18f);
                    }
                    else if (level == 1900)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_1900, 0.19f);
                    }
                    else if (level == 2000)
                    {
                        SendGoal(OneTimeGoals.COMPLETE_LEVEL_2000, 0.2f);
                    }
    }

    /// <summary>
    /// Adds the goal to the in-memory set, then sends the event. Persisting waits for the next
    /// Save.
    /// </summary>
    private void SendGoal(OneTimeGoals goal, float rev = 0)
    {
        if (!alreadyAchieved.Contains(goal))
        {
            alreadyAchieved.Add(goal);

            // Event value -1, with the goal's enum name as the label.
            SA.Analytics.Google.Manager.Client.SendEventHit("Goal", "Progress", goal.ToString(), -1, false);
            StudioFirebaseAnalytics.SendGoalHit(goal.ToString());
        }
    }

    protected override void Save()
    {
        base.Save();
        SavePrefabs();
    }

    /// <summary>
    /// Serializes the current set, which Initialize's first-run path uses to create the key with an
    /// empty list.
    /// </summary>
    private void SavePrefabs()
    {
        ObscuredPrefs.SetString(PP_KEY, Newtonsoft.Json.JsonConvert.SerializeObject(alreadyAchieved));
    }
}
