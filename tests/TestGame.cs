using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The example's scene and commands, run without real-time pacing, with helpers to read the screen
/// and to play the local seat with full knowledge of the cards.
/// </summary>
public class TestGame
{
	public readonly Driver Driver;
	public SceneBuilder Scene { get { return Driver.Scene; } }

	public TestGame() {
		Driver = new Driver(SceneBuilder.Build(), false);
		Driver.Frames(45);
	}

	public string Screen { get { return Driver.Screen(); } }

	/// <summary>Runs the commands and returns the screen after the last one.</summary>
	public string Do(params string[] commands) {
		foreach (string c in commands) Driver.Command(c);
		Assert.Empty(Host.Errors);
		return Driver.Screen();
	}

	public void Wait(float seconds) { Driver.Command("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

	public List<string> Rows { get { return Driver.MenuRows(); } }

	public string Highlighted { get { return Rows.FirstOrDefault(r => r.StartsWith(">"))?.Substring(2); } }

	/// <summary>Moves the menu highlight to the row that starts with the text.</summary>
	public void Select(string row) {
		for (int i = 0; i < 20 && !Highlighted.StartsWith(row); i++) Driver.Command("up");
		for (int i = 0; i < 20 && !Highlighted.StartsWith(row); i++) Driver.Command("down");
		Assert.StartsWith(row, Highlighted);
	}

	/// <summary>Opens the rows in turn, as a player pressing Action on each.</summary>
	public string Open(params string[] rows) {
		foreach (string row in rows) { Select(row); Driver.Command("action"); }
		Assert.Empty(Host.Errors);
		return Screen;
	}

	public Card[] Cards { get { return Object.FindObjectsOfType<Card>(); } }

	public Card HighlightedCard { get { return Cards.FirstOrDefault(c => c.Highlight); } }

	/// <summary>Walks the highlight to the card with the arrow keys and flips it with Action.</summary>
	public void Flip(Card target) {
		Card sel = HighlightedCard;
		int x = sel ? sel.Xpos : 0, y = sel ? sel.Ypos : 0;
		for (; y > target.Ypos; y--) Driver.Command("up");
		for (; x < target.Xpos; x++) Driver.Command("right");
		for (; x > target.Xpos; x--) Driver.Command("left");
		for (; y < target.Ypos; y++) Driver.Command("down");
		Driver.Command("action");
	}

	public bool MyTurn(int seat = 0) { return PlayerInfo.players[seat].Turn.StartsWith("Turn") || PlayerInfo.players[seat].Turn.StartsWith("Time"); }

	/// <summary>Plays the seat without a mistake until the game is over or the seconds have passed.</summary>
	public void PlayToEnd(int seat = 0, float seconds = 600f) {
		float end = Time.time + seconds;
		while (Cards.Any(c => !c.Taken) && Time.time < end) {
			Card[] cards = Cards;
			List<Card> down = cards.Where(c => !c.Taken && !c.Flipped).ToList();
			if (!MyTurn(seat) || down.Count == 0 || cards.Any(c => !c.collider.enabled)) { Driver.Frames(10); continue; }
			Card up = cards.FirstOrDefault(c => !c.Taken && c.Flipped);
			Flip(up != null ? down.FirstOrDefault(c => c.CardId == up.CardId) ?? down[0] : down[0]);
		}
	}
}
