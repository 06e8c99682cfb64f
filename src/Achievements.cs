using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievements, each earned by a condition on the game just finished or on the boards, and the
/// boards' names. Init also signs the local user in to the platform's Social service, once a start.
/// </summary>
public static class Achievements {
	public static List<PlayerStats.Achievement> achievements = new List<PlayerStats.Achievement>();

	public static void Init() {
		achievements.Clear();
		Add("First Victory", "Win a game against CPU 50 or stronger, or online.", (mode, score, won) => won);
		Add("Full Table", "Win a game of 52 cards or more.", (mode, score, won) => won && mode.TotalCards >= 52);
		Add("High Scorer", "Score 40 points in one game.", (mode, score, won) => score >= 40);
		Add("Veteran", "Win 10 games.", (mode, score, won) => Board("Won Games") >= 10);
		Add("Collector", "Collect 500 cards.", (mode, score, won) => Board("Collected Cards") >= 500);
		Add("Unstoppable", "Win 3 online games in a row.", (mode, score, won) => Board("Online Wins In a Row") >= 3);
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(ok => { });
		}
	}

	static void Add(string name, string description, System.Func<GameMode, int, bool, bool> earned) {
		achievements.Add(new PlayerStats.Achievement { name = name, description = description, earned = earned });
	}

	static float Board(string name) {
		return PlayerStats.GetBoardValue(GetB(name), false);
	}

	/// <summary>
	/// The board of a statistic, as PlayerPrefs, the leaderboards and Kongregate know it: "Won Games"
	/// gives "WonGames", "Collected Power-Ups" gives "CollectedPowerUps".
	/// </summary>
	public static string GetB(string name) {
		return name.Replace(" ", string.Empty).Replace("-", string.Empty);
	}
}
