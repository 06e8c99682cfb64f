using UnityEngine;

/// <summary>
/// The player's boards and achievements, kept in PlayerPrefs. Each board change is reported to the
/// platform's Social service and submitted to Kongregate; a board is named by Achievements.GetB.
/// </summary>
public class PlayerStats {
	public class Achievement {
		public string name;
		public string description;
		/// <summary>Asked when a game with achievements enabled ends: its mode, score and whether it was won.</summary>
		public System.Func<GameMode, int, bool, bool> earned;
	}

	/// <summary>Only Time Attacks of 52 cards with power-ups/downs go to the leaderboards (the Time Attack menu's note).</summary>
	const int LEADERBOARD_CARDS = 52;

	public static bool HasAchievement(Achievement a) {
		return PlayerPrefs.GetInt("ACHIEVEMENT " + a.name, 0) == 1;
	}

	/// <summary>
	/// Boards are kept here, not read back from the service, so online gives the local value too. The
	/// Time Attack board is infinity while there is no time.
	/// </summary>
	public static float GetBoardValue(string board, bool online) {
		return PlayerPrefs.GetFloat("BOARD " + board, board == Achievements.GetB("Time Attack") ? float.PositiveInfinity : 0f);
	}

	public static string LeaderboardsName() {
		return Social.localUser.authenticated ? "Leaderboards (Local)" : string.Empty;
	}

	public static string AchievementsName() {
		return Social.localUser.authenticated ? "Achievements (Local)" : string.Empty;
	}

	public static void OpenLeaderboards() {
		Social.ShowLeaderboardUI();
	}

	public static void OpenAchievements() {
		Social.ShowAchievementsUI();
	}

	public static void CardFlipped() {
		Add("Flipped Cards", 1);
	}

	public static void CardsCollected(int count) {
		Add("Collected Cards", count);
	}

	public static void PowerCollected(bool up) {
		Add(up ? "Collected Power-Ups" : "Collected Power-Downs", 1);
	}

	/// <summary>
	/// A Time Attack only keeps the best (lowest) time. Other games count as won, lost or a draw for
	/// the scores; online ones also for the online wins and the run of them. Achievements are given
	/// only when the mode has them enabled.
	/// </summary>
	public static void GameFinished(GameMode mode, int score, bool won, bool draw, float seconds) {
		if (mode.TimeAttack) {
			if (seconds < Get("Time Attack")) {
				PlayerPrefs.SetFloat("BOARD " + Achievements.GetB("Time Attack"), seconds);
			}
			if (mode.TotalCards == LEADERBOARD_CARDS && mode.PowerUps) {
				Report("Time Attack", seconds);
			}
			return;
		}
		Add(won ? "Won Games" : draw ? "Draws" : "Lost Games", 1);
		if (mode.OnlineGame) {
			int run = won ? PlayerPrefs.GetInt("ONLINE WINS RUN", 0) + 1 : 0;
			PlayerPrefs.SetInt("ONLINE WINS RUN", run);
			if (won) {
				Add("Won Online Games", 1);
			}
			if (run > Get("Online Wins In a Row")) {
				Set("Online Wins In a Row", run);
			}
		}
		if (score > Get("Top Score")) {
			Set("Top Score", score);
		}
		Add("Total Score", score);
		float games = Get("Won Games") + Get("Lost Games") + Get("Draws");
		Set("Average Score", Mathf.Round(Get("Total Score") * 10f / games) / 10f);

		if (!mode.AchievementsEnabled) {
			return;
		}
		foreach (Achievement a in Achievements.achievements) {
			if (!HasAchievement(a) && a.earned(mode, score, won)) {
				PlayerPrefs.SetInt("ACHIEVEMENT " + a.name, 1);
				Social.ReportProgress(a.name, 100.0, ok => { });
			}
		}
	}

	static float Get(string name) {
		return GetBoardValue(Achievements.GetB(name), false);
	}

	static void Set(string name, float value) {
		PlayerPrefs.SetFloat("BOARD " + Achievements.GetB(name), value);
		Report(name, value);
	}

	static void Add(string name, float amount) {
		Set(name, Get(name) + amount);
	}

	static void Report(string name, float value) {
		Social.ReportScore((long)value, Achievements.GetB(name), ok => { });
		Kongregate.Submit(Achievements.GetB(name), value);
	}
}
