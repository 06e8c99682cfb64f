/*
 * Checks player statistics, leaderboards and achievements. It does so through the Progress menus
 * and also by reporting finished games straight to PlayerStats. Mode builds a game against a
 * computer, a network seat, or no opponent for Time Attack. Finish reports that game with a 100 s
 * time. Values persist in preferences, so one test checks them again after a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ProgressTests
{
	/// <summary>
	/// Reads a board's value by name.
	/// </summary>
	static float B(string name) { return PlayerStats.GetBoardValue(Achievements.GetB(name), false); }

	/// <summary>
	/// Earned achievement names, comma-joined in the achievements list's order.
	/// </summary>
	static string Earned() { return string.Join(",", Achievements.achievements.Where(PlayerStats.HasAchievement).Select(a => a.name)); }

	/// <summary>A game of the cards against CPU skill+1, or online when skill is negative; one seat for Time Attack.</summary>
	static GameMode Mode(int cards, int skill, bool timeAttack = false) {
		// TotalPairs is half the card count, so Mode(20, 49) deals ten pairs against skill 0.49.
		GameMode m = new GameMode { CardsInPair = 2, TotalPairs = cards / 2, SecondsToMove = 30, PowerUps = true, PowerDowns = true, TimeAttack = timeAttack };
		m.Players.Add(new PlayerMode { name = "Player" });
		if (!timeAttack) m.Players.Add(skill < 0 ? new PlayerMode { network = true } : new PlayerMode { ai = AI_Difficulty.GenAI_config(skill / 100f, 2) });
		return m;
	}

	static void Finish(GameMode mode, int score, bool won, bool draw = false) { PlayerStats.GameFinished(mode, score, won, draw, 100f); }

	[Fact]
	public void AFreshStartShowsNoProgressAndTheServiceRows() => Fresh.Run(() => {
		TestGame game = new TestGame();
		string stats = game.Open("Progress", "Statistics");
		Assert.Contains("Games won: 0 (0 online)", stats);
		Assert.Contains("Flipped Cards: 0", stats);
		Assert.Contains("Time Attack Record: N/A seconds", stats);
		game.Do("back");
		string pages = game.Open("Achievements");
		game.Select("Page");
		// The list spans two pages, which together must show every name and description while
		// nothing is earned.
		pages += game.Do("right");
		Assert.Contains("> Page: 2", pages);
		Assert.All(Achievements.achievements, a => { Assert.Contains(a.name, pages); Assert.Contains(a.description, pages); });
		game.Do("back");
		Assert.Contains("Social: ShowLeaderboardUI", game.Open("Leaderboards (Local)"));
		Assert.Contains("Social: ShowAchievementsUI", game.Open("Achievements (Local)"));
	});

	[Fact]
	public void AWonGameCountsEarnsAndLastsAfterANewStart() {
		Fresh.Run(() => {
			TestGame game = new TestGame();
			game.Open("New Game", "Player vs Computer", "Start Game!");
			game.PlayToEnd();
			// The player's deck counts every collected card, and each of those was flipped, so
			// both statistics equal it.
			int cards = Object.FindObjectsOfType<Deck>().First(d => d.updatePlayer == 0).cards.Count;
			game.Wait(6);
			string stats = game.Open("Progress", "Statistics");
			Assert.Contains("Games won: 1 (0 online)", stats);
			Assert.Contains("Flipped Cards: " + cards, stats);
			Assert.Contains("Collected Cards: " + cards, stats);
		});
		Fresh.Restart(() => {
			TestGame game = new TestGame();
			Assert.Contains("Games won: 1 (0 online)", game.Open("Progress", "Statistics"));
			game.Do("back");
			string page = game.Open("Achievements");
			Assert.Equal("First Victory", Earned());
			// An earned achievement's page no longer shows its description.
			Assert.DoesNotContain(Achievements.achievements[0].description, page);
		});
	}

	[Fact]
	public void AFinishedTimeAttackSetsTheRecordAndIsSubmittedToKongregate() => Fresh.Run(() => {
		TestGame game = new TestGame();
		// The API-loaded message enables score submission.
		game.Scene.kongregate.SendMessage("OnKongregateAPILoaded", "1|name|token");
		game.Open("New Game", "Time Attack", "Start Game!");
		game.PlayToEnd();
		game.Wait(6);
		int record = (int)B("Time Attack");
		// The submitted record is the board value cast to int.
		Assert.Contains("ExternalCall: kongregate.stats.submit(\"TimeAttack\", " + record + ")", Host.Output);
		Assert.Contains("Time Attack Record: " + record + " seconds", game.Open("Progress", "Statistics"));
	});

	[Fact]
	public void BoardsFollowTheGames() => Fresh.Run(() => {
		Achievements.Init();
		PlayerStats.CardFlipped();
		PlayerStats.CardFlipped();
		PlayerStats.CardsCollected(2);
		PlayerStats.PowerCollected(true);
		PlayerStats.PowerCollected(false);
		PlayerStats.PowerCollected(false);
		// Wins are 1 against the computer plus 3 online, 4 in all, and losses 1 + 1 = 2. The best
		// online streak is 2 (true, true, false, true). Top score is 12 and total score is 12 + 6
		// + 9 + 4 × 10 = 67.
		Finish(Mode(20, 49), 12, true);
		Finish(Mode(20, 49), 6, false);
		Finish(Mode(20, 49), 9, false, true);
		foreach (bool won in new[] { true, true, false, true }) Finish(Mode(20, -1), 10, won);
		string[] boards = { "Won Games", "Won Online Games", "Lost Games", "Draws", "Online Wins In a Row", "Top Score", "Total Score", "Average Score",
			"Flipped Cards", "Collected Cards", "Collected Power-Ups", "Collected Power-Downs" };
		Assert.Equal(new[] { 4f, 3f, 2f, 1f, 2f, 12f, 67f, 9.6f, 2f, 2f, 1f, 2f }, boards.Select(B));
	});

	[Fact]
	public void TimeAttackKeepsTheBestTimeAndSubmitsOnlyTheLeaderboardGame() => Fresh.Run(() => {
		Achievements.Init();
		new GameObject("Kongregate").AddComponent<Kongregate>().SendMessage("OnKongregateAPILoaded", "1|name|token");
		// With no Time Attack game yet, the record reads as positive infinity.
		Assert.True(float.IsPositiveInfinity(B("Time Attack")));
		PlayerStats.GameFinished(Mode(52, 0, true), 26, true, false, 80.5f);
		// The slower second time leaves the record at 80.5, but both times are submitted.
		PlayerStats.GameFinished(Mode(52, 0, true), 26, true, false, 90f);
		Assert.Equal(80.5f, B("Time Attack"));
		Assert.Equal(new[] { "ExternalCall: kongregate.stats.submit(\"TimeAttack\", 80)", "ExternalCall: kongregate.stats.submit(\"TimeAttack\", 90)" }, Host.Output);
		// A 20-card Time Attack can set the record but is not submitted, and no Time Attack game
		// counts as a win or a loss.
		PlayerStats.GameFinished(Mode(20, 0, true), 10, true, false, 30f);
		Assert.Equal(30f, B("Time Attack"));
		Assert.Equal(2, Host.Output.Count);
		Assert.Equal(0f, B("Won Games") + B("Lost Games"));
	});

	[Fact]
	public void AchievementsFollowTheirConditionsInEnabledGamesOnly() => Fresh.Run(() => {
		Achievements.Init();
		PlayerStats.CardsCollected(500);
		// The 500 collected cards and a win against skill 0.2 earn nothing, because that game does
		// not qualify for achievements.
		Finish(Mode(52, 20), 40, true);
		Assert.Equal("", Earned());
		// A qualifying game, even a lost one, earns Collector for the cards already collected.
		Finish(Mode(20, 49), 5, false);
		Assert.Equal("Collector", Earned());
		Finish(Mode(20, 49), 10, true);
		Assert.Equal("First Victory,Collector", Earned());
		// A 52-card win earns Full Table, and winning it with 40 points adds High Scorer.
		Finish(Mode(52, 49), 30, true);
		Assert.Equal("First Victory,Full Table,Collector", Earned());
		Finish(Mode(52, 49), 40, true);
		Assert.Equal("First Victory,Full Table,High Scorer,Collector", Earned());
		// This run ends with two online wins in a row; one more makes three and earns Unstoppable.
		foreach (bool won in new[] { true, true, false, true, true }) Finish(Mode(20, -1), 10, won);
		Assert.Equal("First Victory,Full Table,High Scorer,Collector", Earned());
		Finish(Mode(20, -1), 10, true);
		Assert.Equal("First Victory,Full Table,High Scorer,Collector,Unstoppable", Earned());
		// Veteran first appears after this further game.
		Finish(Mode(20, 49), 10, true);
		Assert.Equal("First Victory,Full Table,High Scorer,Veteran,Collector,Unstoppable", Earned());
	});
}
