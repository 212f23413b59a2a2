/*
 * Holds one day's quest: a 24-hour window anchored at 04:00 of UnbiasedTime's current date, a task
 * list, a reward and an awarded flag. It counts as completed only when every task is complete, so
 * an empty list counts as completed. UpdateTask adds the count to every task that matches.
 */
using System;
using System.Collections.Generic;

public class StudioQuest
{
    public List<StudioQuestTask> tasks { get; set; }

    public GiftManager.GiftReward reward { get; set; }

    public bool IsAwarded { get; set; }

	public DateTime start;

	public DateTime end;

    public StudioQuest()
    {
        // At 02:00 the 04:00 anchor is still ahead, so the window runs from 04:00 yesterday to
        // 04:00 today. At 10:00 it runs from 04:00 today to 04:00 tomorrow.
        start = UnbiasedTime.Instance.Now().Date.AddHours(4);
        if (UnbiasedTime.Instance.Now() < start)
        {
            end = start;
            start = end.AddHours(-24);
        }
        else
        {
            end = start.AddHours(24);
        }
		tasks = new List<StudioQuestTask>();
    }

    public bool IsActive()
    {
        return start < UnbiasedTime.Instance.Now() && UnbiasedTime.Instance.Now() < end;
    }

    public TimeSpan GetTimeRemaining()
    {
        return end - UnbiasedTime.Instance.Now();
    }

    public bool IsCompleted()
    {
        foreach (StudioQuestTask sqt in tasks)
        {
            if (!sqt.IsCompleted())
            {
                return false;
            }
        }
        return true;
    }

    public void UpdateTask(StudioQuestType type, string identifier, int count = 1)
    {
        foreach (StudioQuestTask sqt in tasks)
        {
            if (sqt.type == type && sqt.identifier == identifier)
            {
                sqt.counter += count;
            }
        }
    }

    public override string ToString()
    {
        return Studio.StudioJsonConvert.Serialize(this, string.Empty);
    }
}
