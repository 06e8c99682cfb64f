/*
 * Runs the game through the Host one frame at a time and turns text commands into input. Frames
 * can pace itself with a stopwatch so that real-time runs average 60 frames per second. Command
 * holds a key for PRESS_FRAMES frames, releases it and then idles out the rest of COMMAND_FRAMES.
 * It can also type text, wait a number of seconds or quit. Screen builds one text block from the
 * menu rows, the visible player lines, the stripe message, the card grid and the Host's buffered
 * output, then clears that buffer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the frame loop and the example's commands (keys, typing, waits) and prints the screen as
/// text. In real time, frames are paced at 60 per second.
/// </summary>
public class Driver
{
	public const int PRESS_FRAMES = 4;
	public const int COMMAND_FRAMES = 30;

	public readonly SceneBuilder Scene;
	public bool RealTime;
	readonly Stopwatch clock = Stopwatch.StartNew();
	long framesRun;

	/// <summary>
	/// Axis entries hold a name and a value and button entries hold only a name; Press tells them
	/// apart by array length.
	/// </summary>
	static readonly Dictionary<string, string[]> keys = new Dictionary<string, string[]> {
		{ "up", new[] { "Vertical", "1" } }, { "down", new[] { "Vertical", "-1" } },
		{ "left", new[] { "Horizontal", "-1" } }, { "right", new[] { "Horizontal", "1" } },
		{ "action", new[] { "Action" } }, { "back", new[] { "Back" } }, { "help", new[] { "Help" } }
	};

	public Driver(SceneBuilder scene, bool realTime = false) {
		Scene = scene;
		RealTime = realTime;
	}

	public void Frames(int count) {
		// The loop stops early once the game asks to quit, so a long wait can end before all of
		// its frames have run.
		for (int i = 0; i < count && !Host.QuitRequested; i++) {
			if (RealTime) {
				// This is the millisecond at which the frame should start; for example, frame 90
				// is due at 1500 ms. When the loop is behind, it does not sleep, so frames run
				// back to back until they catch up.
				long due = framesRun * 1000 / 60;
				long now = clock.ElapsedMilliseconds;
				if (due > now) Thread.Sleep((int)(due - now));
			}
			framesRun++;
			Host.Frame();
		}
	}

	/// <summary>
	/// Runs one command line; returns false when it asks to quit.
	/// </summary>
	public bool Command(string line) {
		line = line.Trim();
		// A blank line gives an empty word, and that word falls through to the final return.
		string word = line.Split(' ')[0].ToLowerInvariant();
		string[] key;
		if (keys.TryGetValue(word, out key)) {
			Press(key, true);
			Frames(PRESS_FRAMES);
			Press(key, false);
			// The key is held for 4 frames and then released for 26, so every key command totals
			// 30 frames.
			Frames(COMMAND_FRAMES - PRESS_FRAMES);
		}
		else if (word == "type") {
			// "\b" stands for Backspace; Return ends the text.
			Host.TypeText(line.Substring(4).TrimStart().Replace("\\b", "\b") + "\n");
			Frames(COMMAND_FRAMES);
		}
		else if (word == "wait") {
			float seconds;
			// If the number does not parse, seconds stays 0 and no frames run.
			float.TryParse(line.Substring(4).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
			// For example, "wait 1.5" gives RoundToInt(90.0), so 90 frames run.
			Frames(Mathf.RoundToInt(seconds * 60f));
		}
		else if (word == "quit") {
			return false;
		}
		else if (word != "screen" && word != string.Empty) {
			// The word "screen" reaches no branch at all; its only effect is the screen that the
			// caller prints after every command.
			Console.Error.WriteLine("Unknown command: " + line);
		}
		// This also returns false when the game itself asked to quit during the frames just run.
		return !Host.QuitRequested;
	}

	static void Press(string[] key, bool down) {
		// Releasing an axis sets it back to 0 rather than to the opposite value.
		if (key.Length == 2) Host.SetAxis(key[0], down ? float.Parse(key[1], CultureInfo.InvariantCulture) : 0f);
		else Host.SetButton(key[0], down);
	}

	/// <summary>
	/// Removes each "^c" followed by four hex digits, so "^c12abStart" becomes "Start"; null gives
	/// an empty string.
	/// </summary>
	static string Plain(string text) { return Regex.Replace(text ?? string.Empty, "\\^c[0-9A-Fa-f]{4}", string.Empty); }

	static T Field<T>(object obj, string name) {
		// Reads a private instance field by reflection. If the field is not found, GetField
		// returns null and the call throws.
		return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// The menu rows as shown, the highlighted one marked with '>'.
	/// </summary>
	public List<string> MenuRows() {
		List<string> rows = new List<string>();
		// While the stripes are hidden, no menu rows are shown.
		if (Scene.menuStripes.hideStripes) return rows;
		List<MenuItemObject> items = Field<List<MenuItemObject>>(Scene.menuItems, "currentItems");
		int highlighted = Field<int>(Scene.menuItems, "highlightedId");
		for (int i = 0; i < items.Count; i++) {
			string text = Plain(items[i].transform.Find("TextMesh").GetComponent<tk2dTextMesh>().text);
			// Blank rows are skipped, but i still counts them, so the highlight check uses each
			// item's real position.
			if (text.Trim().Length == 0) continue;
			// Continuation lines of multi-line items are indented four spaces.
			rows.Add((i == highlighted ? "> " : "  ") + text.Replace("\n", "\n    "));
		}
		return rows;
	}

	/// <summary>
	/// The cards a line per row: face id when face up, # face down, . taken; marks: [ ] highlighted,
	/// + power-up, - power-down, ? hint.
	/// </summary>
	public List<string> CardRows() {
		List<string> lines = new List<string>();
		Card[] cards = Object.FindObjectsOfType<Card>();
		int cols = 0, rows = 0;
		// The grid size comes from the largest coordinates found. With no cards it is 0 by 0 and
		// the result is empty.
		foreach (Card c in cards) { cols = Math.Max(cols, c.Xpos + 1); rows = Math.Max(rows, c.Ypos + 1); }
		string[,] cells = new string[cols, rows];
		foreach (Card c in cards) {
			string face = c.Taken ? "." : c.Flipped ? c.CardId.ToString() : "#";
			string mark = c.PowerUp ? "+" : c.PowerDown ? "-" : c.Hint ? "?" : " ";
			// Each cell is five characters wide; for example, a highlighted face-up card with id 7
			// and a power-up reads "[+ 7]".
			cells[c.Xpos, c.Ypos] = (c.Highlight ? "[" : " ") + mark + face.PadLeft(2) + (c.Highlight ? "]" : " ");
		}
		for (int y = 0; y < rows; y++) {
			StringBuilder b = new StringBuilder();
			// An empty position gets five spaces so that the later columns stay aligned; TrimEnd
			// then removes the trailing blanks.
			for (int x = 0; x < cols; x++) b.Append(cells[x, y] ?? "     ");
			lines.Add(b.ToString().TrimEnd());
		}
		return lines;
	}

	public string Screen() {
		StringBuilder b = new StringBuilder();
		if (MenuItems.Loading) b.AppendLine("Loading...");
		else foreach (string row in MenuRows()) b.AppendLine(row);
		for (int i = 0; i < PlayerInfo.players.Length; i++) {
			PlayerInfo p = PlayerInfo.players[i];
			if (p == null || !p.Show) continue;
			// Empty fields at the end leave separators, which TrimEnd strips, so "Ann | Score: 3 |
			// | " becomes "Ann | Score: 3".
			b.AppendLine(string.Join(" | ", new[] { p.Name, "Score: " + p.Score, p.Turn, p.powerText.text }).TrimEnd(' ', '|'));
		}
		if (StripeMessage.Shown) b.AppendLine("== " + Plain(StripeMessage.Text) + " ==");
		foreach (string row in CardRows()) b.AppendLine(row);
		foreach (string line in Host.Output) b.AppendLine(line);
		// Clearing the buffer means each output line appears in exactly one screen.
		Host.Output.Clear();
		return b.ToString();
	}
}
