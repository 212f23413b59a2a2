/*
 * Serializable config entry that pairs a game ID with its goal levels, defaulting to an empty ID
 * and an empty list.
 */
using System;
using System.Collections.Generic;

namespace Studio
{
	[Serializable]
	public class StudiosGoals
	{
		public string GameId { get; set; }

		public List<int> LevelGoals { get; set; }

		public StudiosGoals()
		{
			GameId = string.Empty;
			LevelGoals = new List<int>();
		}
	}
}
