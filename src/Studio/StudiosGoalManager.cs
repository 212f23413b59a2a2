/*
 * When a completed level equals a goal level configured for this game's ID, asks SELDAVEX's score
 * saver to check and upload the score. Only the first config entry with a matching game ID is
 * examined.
 */
using Studio;
using Studio.Studios;

namespace Studio
{
	public class StudiosGoalManager : StudioSingleton<StudiosGoalManager>
	{
		public void ReportLevelCompleted(int level)
		{
			foreach (StudiosGoals studiosGoal in StudioSingleton<ConfigDownloader>.Instance.config.studiosGoals)
			{
				if (studiosGoal.GameId == StudioSingleton<SELDAVEX>.Instance.GameId)
				{
					foreach (int levelGoal in studiosGoal.LevelGoals)
					{
						if (level == levelGoal)
						{
							StudioSingleton<SELDAVEX>.Instance.ScoreSaver.CheckUploadScore();
							break;
						}
					}
					break;
				}
			}
		}
	}
}
