/*
 * Plays the card game through TestGame's menu and input helpers, checking seats, scores, clocks,
 * powers and the computer player. The helpers find playable cards and read the seat on turn from
 * each HUD's turn text. They also play a whole miss or a whole set. They wait in game seconds,
 * long enough for flips to settle and turns to pass. Because of that, changing flip or turn
 * timings in the game can shift these expectations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Powers = GameManager.Powers;

public class GameTests
{
	/// <summary>
	/// A card that can still be played: not collected, not face up and not lit with a power.
	/// </summary>
	static bool Free(Card c) { return !c.Taken && !c.Flipped && !c.PowerUp && !c.PowerDown; }

	/// <summary>
	/// The first shown seat whose turn text starts with "Turn"; First throws when no seat is on
	/// turn.
	/// </summary>
	static int Seat() { return Enumerable.Range(0, 4).First(i => PlayerInfo.players[i].Show && PlayerInfo.players[i].Turn.StartsWith("Turn")); }

	/// <summary>
	/// Reads the first number in the turn text, so "Turn: 27 s" gives 27.
	/// </summary>
	static int Secs(int seat) { return int.Parse(Regex.Match(PlayerInfo.players[seat].Turn, "\\d+").Value); }

	/// <summary>Starts a game from the main menu, with power-ups/downs switched off unless asked.</summary>
	static TestGame Start(bool powers, params string[] rows) {
		TestGame game = new TestGame();
		game.Open(rows);
		// Opening this row switches power-ups/downs off for the game.
		if (!powers) game.Open("Power Ups/Downs");
		game.Open("Start Game!");
		game.Wait(1.5f);
		return game;
	}

	/// <summary>The seat on turn flips two unlit cards of different faces; the mismatch is resolved.</summary>
	static void Miss(TestGame game) {
		Card a = game.Cards.First(Free);
		game.Flip(a);
		// The second card has a different face, so this is a mismatch even where sets are larger
		// than pairs. The 3.5 s wait lets both cards turn back and the turn pass.
		game.Flip(game.Cards.First(c => Free(c) && c.CardId != a.CardId));
		game.Wait(3.5f);
	}

	/// <summary>The seat on turn flips the whole set of the face.</summary>
	static void Collect(TestGame game, int face) {
		// ToList fixes the set before any flip changes card state, and 2 s lets the set be
		// collected.
		foreach (Card c in game.Cards.Where(c => c.CardId == face).ToList()) game.Flip(c);
		game.Wait(2f);
	}

	[Fact]
	public void PlayerVsComputerIsPlayedToTheResultAndBackToTheMainMenu() => Fresh.Run(() => {
		TestGame game = new TestGame();
		game.Open("New Game", "Player vs Computer", "Start Game!");
		game.Wait(1.5f);
		// Right then down moves the highlight to (1, 1); the 20 '#' marks are the face-down cards
		// of ten pairs.
		string screen = game.Do("right", "down");
		Assert.Matches("Player \\| Score: 0 \\| Turn: \\d+ s\n", screen);
		Assert.Contains("CPU 50 | Score: 0\n", screen);
		Assert.Equal(20, Regex.Matches(screen, "#").Count);
		Assert.Equal(new[] { 1, 1 }, new[] { game.HighlightedCard.Xpos, game.HighlightedCard.Ypos });

		Miss(game);
		Assert.Equal(1, Seat());
		bool cpuFlipped = false;
		// Waits up to 60 half-seconds while the computer holds the turn, noting whether it ever
		// had a card up.
		for (int i = 0; i < 60 && Seat() == 1; i++) {
			game.Wait(0.5f);
			cpuFlipped |= game.Cards.Any(c => c.Flipped || c.Taken);
		}
		Assert.True(cpuFlipped);

		game.PlayToEnd();
		// The result banner shows after 1.5 s; 4.5 s later the game is back at the main menu with
		// the table cleared.
		game.Wait(1.5f);
		Assert.Matches("== (Player|CPU 50) wins!|Draw: Player, CPU 50 ==", game.Screen);
		game.Wait(4.5f);
		Assert.Contains("> New Game", game.Rows);
		Assert.Empty(game.Cards);
		Assert.DoesNotContain("Score:", game.Screen);
	});

	[Fact]
	public void LocalModesStartWithTheirSeatsCardsAndClock() => Fresh.Run(() => {
		TestGame game = new TestGame();
		game.Open("New Game", "Player vs Player");
		game.Select("Players");
		game.Do("right", "right");
		Assert.Equal("Players: 4", game.Highlighted);
		game.Open("Start Game!");
		game.Wait(1.5f);
		string screen = game.Screen;
		foreach (string name in new[] { "Player |", "Player 2 |", "Player 3 |", "Player 4 |" }) Assert.Contains(name, screen);
		// Each miss passes the turn to the next seat, wrapping from 3 back to 0.
		foreach (int seat in new[] { 0, 1, 2, 3, 0 }) {
			Assert.Equal(seat, Seat());
			Miss(game);
		}

		GameManager manager = game.Scene.gameManager;
		foreach (var mode in new[] { ("2 or 3?", 25), ("Card Mix", 35) }) {
			manager.ForceEndGame("Main Menu");
			game.Open("New Game", "Special Modes", mode.Item1, "Start Game!");
			// 2 or 3? deals 25 cards and Card Mix deals 35.
			Assert.Equal(mode.Item2, game.Cards.Length);
		}

		manager.ForceEndGame("Main Menu");
		game.Open("New Game", "Time Attack", "Start Game!");
		Assert.Equal(52, game.Cards.Length);
		game.Wait(1.5f);
		// Time Attack shows a running clock instead of a turn limit, and the 0.5 s wait moves it
		// from 1.0 to 1.5.
		Assert.Contains("Player | Score: 0 | Time: 1.0 s", game.Screen);
		game.Wait(0.5f);
		Assert.Contains("Player | Score: 0 | Time: 1.5 s", game.Screen);
		game.PlayToEnd();
		game.Wait(1.5f);
		Assert.Matches("== Time: \\d+\\.\\d seconds ==", game.Screen);
	});

	[Fact]
	public void UnplayedTurnPassesAtTheTimeLimitAndBackPauses() => Fresh.Run(() => {
		TestGame game = Start(true, "New Game", "Player vs Computer");
		// Back during play opens the pause menu, and 40 s of pause leave the turn text unchanged.
		game.Do("back");
		Assert.Equal(new[] { "  Pause", "> Resume", "  End Game" }, game.Rows);
		string turn = PlayerInfo.players[0].Turn;
		game.Wait(40f);
		Assert.Equal(turn, PlayerInfo.players[0].Turn);
		game.Open("Resume");
		// After resuming, seat 0 still holds the turn at 25 s but has lost it by 31 s.
		game.Wait(25f);
		Assert.Equal(0, Seat());
		game.Wait(6f);
		Assert.Equal(1, Seat());

		game.Do("back");
		game.Open("End Game", "Confirm");
		Assert.Contains("> New Game", game.Rows);
		Assert.Empty(game.Cards);
		Assert.DoesNotContain("Score:", game.Screen);
	});

	[Fact]
	public void PowerUpsLightUpInPlayAndShowOnTheTakersHud() => Fresh.Run(() => {
		TestGame game = Start(true, "New Game", "Player vs Player");
		// Misses until some card is lit, giving up to 40 chances for a power-up to appear.
		for (int i = 0; i < 40 && !game.Cards.Any(c => c.PowerUp); i++) Miss(game);
		Card lit = game.Cards.Single(c => c.PowerUp);
		int seat = Seat();
		game.Flip(lit);
		game.Flip(game.Cards.First(c => Free(c) && c.CardId != lit.CardId));
		Assert.Matches("Power-Up: (Hint|Double Time|\\+2 Points|Second Chance)$", PlayerInfo.players[seat].powerText.text);
	});

	[Fact]
	public void SetsOfMixedSizesAreCollectedWholeAndAMismatchPassesTheTurn() => Fresh.Run(() => {
		TestGame game = Start(false, "New Game", "Special Modes", "2 or 3?");
		var sets = game.Cards.GroupBy(c => c.CardId).ToDictionary(g => g.Key, g => g.ToList());
		// Five faces come in pairs and five in triples.
		Assert.Equal(new[] { 2, 2, 2, 2, 2, 3, 3, 3, 3, 3 }, sets.Values.Select(s => s.Count).OrderBy(n => n));
		int pair = sets.First(s => s.Value.Count == 2).Key;
		int[] triples = sets.Where(s => s.Value.Count == 3).Select(s => s.Key).ToArray();

		Collect(game, pair);
		Assert.All(sets[pair], c => Assert.True(c.Taken));
		// The pair scores 2 and the triple 3 more, 5 in all, and each success keeps the turn at
		// seat 0.
		Assert.Equal("2", PlayerInfo.players[0].Score);
		game.Flip(sets[triples[0]][0]);
		game.Flip(sets[triples[0]][1]);
		game.Wait(2f);
		// Two matching cards of a triple stay face up and uncollected until the third is flipped.
		Assert.All(sets[triples[0]].Take(2), c => Assert.True(c.Flipped && !c.Taken));
		game.Flip(sets[triples[0]][2]);
		game.Wait(2f);
		Assert.All(sets[triples[0]], c => Assert.True(c.Taken));
		Assert.Equal("5", PlayerInfo.players[0].Score);
		Assert.Equal(0, Seat());

		// Two of one triple plus one of another make a mismatch, which turns all three back and
		// passes the turn.
		List<Card> miss = sets[triples[1]].Take(2).Append(sets[triples[2]][0]).ToList();
		foreach (Card c in miss) game.Flip(c);
		game.Wait(3.5f);
		Assert.All(miss, c => Assert.False(c.Flipped || c.Taken));
		Assert.Equal(1, Seat());
	});

	[Fact]
	public void TurnPassesPastRemovedSeats() => Fresh.Run(() => {
		TestGame game = new TestGame();
		game.Open("New Game", "Player vs Player", "Players");
		game.Do("right", "right");
		game.Open("Power Ups/Downs", "Start Game!");
		game.Wait(1.5f);
		GameManager manager = game.Scene.gameManager;
		// The removed seat is hidden, so seat 0's miss passes the turn to seat 2.
		manager.RemovePlayer(1);
		Assert.False(PlayerInfo.players[1].Show);
		Miss(game);
		Assert.Equal(2, Seat());
		game.Flip(game.Cards.First(Free));
		// Seat 2 is removed with one card up. After 3 s the turn is at seat 3 and that card is
		// face down again.
		manager.RemovePlayer(2);
		game.Wait(3f);
		Assert.Equal(3, Seat());
		Assert.DoesNotContain(game.Cards, c => c.Flipped);
		// Turns then go 3, 0, 3, skipping both removed seats.
		Miss(game);
		Assert.Equal(0, Seat());
		Miss(game);
		Assert.Equal(3, Seat());
	});

	[Fact]
	public void EachPowerActsOnTheTakersNextTurnOnly() => Fresh.Run(() => {
		TestGame game = Start(false, "New Game", "Player vs Player");
		string score = "0";
		// Each power is lit by hand and taken by seat 0 with a mismatch. It shows on seat 0's HUD
		// but acts only on seat 0's next turn, and is cleared after that turn.
		foreach (Powers power in new[] { Powers.Hint, Powers.ExtraTime, Powers.HalfTime, Powers.ScoreBonus, Powers.ScoreLoss, Powers.SecondChance, Powers.SkipTurn }) {
			Card lit = game.Cards.First(Free);
			game.Scene.gameManager.Light(lit, power);
			game.Flip(lit);
			game.Flip(game.Cards.First(c => Free(c) && c.CardId != lit.CardId));
			game.Wait(3.5f);
			// Powers numbered below 9 are labelled as power-ups, the rest as power-downs.
			Assert.Equal(((int)power < 9 ? "Power-Up: " : "Power-Down: ") + GameManager.PowerName(power), PlayerInfo.players[0].powerText.text);
			Assert.Equal(score, PlayerInfo.players[0].Score);
			// After seat 1's miss, seat 0's next turn begins, except that SkipTurn hands it
			// straight back to seat 1.
			Miss(game);
			Assert.Equal(power == Powers.SkipTurn ? 1 : 0, Seat());
			List<Card> hints = game.Cards.Where(c => c.Hint).ToList();
			Assert.Equal(power == Powers.Hint ? 2 : 0, hints.Count);
			Assert.All(hints, c => Assert.True(c.CardId == hints[0].CardId && !c.Flipped));
			// ExtraTime and HalfTime start the clock near double or half the usual 25 to 30 s.
			if (power == Powers.ExtraTime) Assert.InRange(Secs(0), 55, 60);
			if (power == Powers.HalfTime) Assert.InRange(Secs(0), 10, 15);
			if (power == Powers.ScoreBonus) score = "2";
			if (power == Powers.ScoreLoss) score = "0";
			Assert.Equal(score, PlayerInfo.players[0].Score);
			if (power == Powers.SecondChance) {
				// With SecondChance, a miss does not lose the turn.
				Miss(game);
				Assert.Equal(0, Seat());
			}
			// One or two more misses bring the turn round to seat 0 again, with power, hints and
			// clock back to normal.
			Miss(game);
			if (power != Powers.SkipTurn) Miss(game);
			Assert.Equal(0, Seat());
			Assert.Equal(string.Empty, PlayerInfo.players[0].powerText.text);
			Assert.DoesNotContain(game.Cards, c => c.Hint);
			Assert.InRange(Secs(0), 25, 30);
		}
	});

	[Fact]
	public void PowerUpsNeverLightAFaceThatIsUp() => Fresh.Run(() => {
		TestGame game = new TestGame();
		// Three sets of five cards over 30 seeds; clicking every card of a set in a row collects
		// the sets one by one.
		GameMode mode = new GameMode { CardsInPair = 5, TotalPairs = 3, PowerUps = true };
		mode.Players.Add(new PlayerMode { name = "Player" });
		mode.Players.Add(new PlayerMode { name = "Player 2" });
		int lights = 0;
		for (int seed = 0; seed < 30; seed++) {
			game.Scene.menuItems.StartGame(mode, seed);
			game.Wait(1.5f);
			foreach (var set in game.Cards.GroupBy(c => c.CardId).ToList()) {
				foreach (Card card in set) {
					bool lit = game.Cards.Any(c => c.PowerUp);
					card.OnMouseButtonUp();
					// Only a light that appeared with this click counts, and it must be on a face
					// other than the set being flipped, which is face up.
					if (lit || !game.Cards.Any(c => c.PowerUp)) continue;
					lights++;
					Assert.NotEqual(set.Key, game.Cards.Single(c => c.PowerUp).CardId);
				}
				game.Wait(1.5f);
				Assert.All(set, c => Assert.True(c.Taken));
			}
		}
		// At least 20 lights across the seeds show the check actually ran.
		Assert.True(lights >= 20);
	});

	[Fact]
	public void ComputerRemembersCardsByItsSkill() => Fresh.Run(() => {
		TestGame game = Start(true, "New Game", "Player vs Computer");
		List<Card> cards = game.Cards.ToList();
		GameMode mode = new GameMode { CardsInPair = 2, TotalPairs = 10 };
		Random.seed = 7;
		Assert.Equal(50, AI_Difficulty.GenAI_config(0.49f, 2).aiSkillLevel);
		// After seeing all 20 cards once and then forgetting, skill 0 keeps 0 to 4 cards, 0.49
		// keeps 6 to 14 and 0.99 keeps all 20; the seed makes this repeatable.
		int[] kept = new[] { 0f, 0.49f, 0.99f }.Select(skill => {
			AI_Player ai = new AI_Player(AI_Difficulty.GenAI_config(skill, 2));
			foreach (Card c in cards) ai.CardSeen(c);
			ai.Forget();
			return ai.Remembered;
		}).ToArray();
		Assert.InRange(kept[0], 0, 4);
		Assert.InRange(kept[1], 6, 14);
		Assert.Equal(20, kept[2]);

		AI_Player best = new AI_Player(AI_Difficulty.GenAI_config(0.99f, 2));
		Card a = cards[0], b = cards.First(c => c.CardId != a.CardId), a2 = cards.First(c => c != a && c.CardId == a.CardId);
		best.CardSeen(a);
		best.CardSeen(b);
		// Knowing only two cards of different faces, the computer picks an unknown card.
		Card pick = best.ChooseCard(cards, new List<Card>(), mode);
		Assert.True(pick != a && pick != b);
		// With a2 face up, it picks the remembered a to finish the pair; after also seeing a2, its
		// first pick is of that face.
		Assert.Same(a, best.ChooseCard(cards.Where(c => c != a2).ToList(), new List<Card> { a2 }, mode));
		best.CardSeen(a2);
		Assert.Equal(a.CardId, best.ChooseCard(cards, new List<Card>(), mode).CardId);
	});

	[Fact]
	public void EqualScoresEndInADraw() => Fresh.Run(() => {
		TestGame game = Start(false, "New Game", "Player vs Player");
		int[] faces = game.Cards.Select(c => c.CardId).Distinct().ToArray();
		// Seats alternate, each collecting a pair and then missing, so seat 0 takes faces 0, 2, 4,
		// 6 and 8 and seat 1 takes 1, 3, 5, 7 and 9.
		for (int i = 0; i < 10; i++) {
			Assert.Equal(i % 2, Seat());
			Collect(game, faces[i]);
			if (i < 8) Miss(game);
			// Seat 0 keeps the turn after its fifth pair, so the 31 s wait lets the turn time out
			// to seat 1; five pairs each then end in a draw.
			if (i == 8) game.Wait(31f);
		}
		game.Wait(1.5f);
		Assert.Contains("== Draw: Player, Player 2 ==", game.Screen);
	});
}
