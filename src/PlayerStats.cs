using System.Collections.Generic;
using UnityEngine;

// TEMPORARY compile placeholder, replaced by the real statistics (issue 6).
public class PlayerStats {
	public class Achievement {
		public string name;
		public string description;
	}

	public static bool HasAchievement(Achievement a) { return false; }
	public static float GetBoardValue(string board, bool online) { return 0f; }
	public static string LeaderboardsName() { return string.Empty; }
	public static string AchievementsName() { return string.Empty; }
	public static void OpenLeaderboards() { }
	public static void OpenAchievements() { }
	public static void CardFlipped() { }
	public static void CardsCollected(int count) { }
	public static void PowerCollected(bool up) { }
	public static void GameFinished(GameMode mode, int score, bool won, bool draw, float seconds) { }
}
