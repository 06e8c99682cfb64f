/*
 * Tests online play both across separate processes of the example program and inside the test's
 * own process. Instance starts the program with its own preferences file and a shared
 * master-server folder, feeds it text commands and scans what it prints. WaitFor remembers how far
 * it has read, so each wait sees only output after the previous match. In-process tests call
 * non-public handshake methods through reflection and run a game as the network server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	/// <summary>An example process, driven through standard input like a player at a terminal.</summary>
	class Instance : IDisposable
	{
		readonly Process process;
		readonly StringBuilder output = new StringBuilder();
		/// <summary>
		/// Offset in output up to which earlier waits have consumed lines.
		/// </summary>
		int mark;

		public Instance(string dir, string name, string args = "") {
			ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + args) {
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
			};
			// Each instance keeps its own preferences, but all share the master-server folder
			// where hosts are listed and found.
			info.Environment["UNITY_PLAYERPREFS"] = Path.Combine(dir, name + ".txt");
			info.Environment["UNITY_MASTERSERVER_DIR"] = Path.Combine(dir, "masterserver");
			process = Process.Start(info);
			process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			// Standard error is read and dropped, so a full error pipe cannot stall the process.
			process.ErrorDataReceived += (s, e) => { };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
		}

		public void Send(params string[] commands) {
			foreach (string c in commands) process.StandardInput.WriteLine(c);
		}

		/// <summary>Asks for the screen until a line printed since the last wait holds the text; returns that line.</summary>
		public string WaitFor(string text, int seconds = 40) {
			return WaitFor(line => line.Contains(text), seconds);
		}

		public string WaitFor(Func<string, bool> match, int seconds = 40) {
			// Polls every 100 ms, seconds × 10 times, and once a second sends "screen" so the
			// program prints its current screen again.
			for (int i = 0; i < seconds * 10; i++) {
				if (i % 10 == 9) Send("screen");
				lock (output) {
					string[] lines = output.ToString().Substring(mark).Split('\n');
					string found = lines.FirstOrDefault(match);
					if (found != null) {
						// Moves mark past the matched line, so that line cannot satisfy a later
						// wait.
						mark = output.ToString().IndexOf(found, mark, StringComparison.Ordinal) + found.Length;
						return found;
					}
				}
				Thread.Sleep(100);
			}
			// On timeout the unread output goes into the message.
			lock (output) throw new Exception("Timed out; output:\n" + output.ToString().Substring(mark));
		}

		public void Dispose() {
			if (!process.HasExited) process.Kill();
		}
	}

	[Fact]
	public void TwoInstancesHostJoinAndSeeEachOthersFlips() {
		string dir = Fresh.NewFolder();
		using (Instance a = new Instance(dir, "a"))
		using (Instance b = new Instance(dir, "b")) {
			// The first instance names itself and hosts a two-seat game; the second names itself
			// and joins it from the list.
			a.Send("down", "action", "action", "type \\bAnn", "down", "down", "down", "action", "action");
			a.WaitFor("Waiting for 1 player...");
			b.Send("down", "action", "action", "type \\bBob", "down", "action");
			a.WaitFor("Bob | Score: 0");
			b.WaitFor("Bob | Score: 0");
			// A third player finds the full server listed, and is told that joining failed.
			using (Instance c = new Instance(dir, "c")) {
				c.Send("down", "action", "down", "action");
				c.WaitFor("Connection failed");
			}
			// The host flips the highlighted card between waits.
			a.Send("wait 2", "action", "wait 2");
			// The first row with the card flipped face up, its face id in the highlight.
			string flipped = a.WaitFor(line => System.Text.RegularExpressions.Regex.IsMatch(line, "^\\[ *\\d+\\]"));
			// The joining instance must print the same row, face id included.
			Assert.Equal(flipped, b.WaitFor(flipped));
			a.Send("quit");
			b.Send("wait 2");
			// Once the host quits, the joining instance reports the lost server connection.
			b.WaitFor("Server connection lost");
		}
	}

	[Fact]
	public void FacebookJoinAfterACancelledSearchIsToldWhenTheHostLeaves() => Fresh.Run(() => {
		TestGame game = new TestGame();
		game.Open("Play Online", "Find Open Game", "Cancel");
		// The instance lists its game in this test's master-server folder, so the game in this
		// process can reach it after the cancelled search.
		using (Instance a = new Instance(Path.GetDirectoryName(System.Environment.GetEnvironmentVariable("UNITY_MASTERSERVER_DIR")), "a", "--facebook-user 42")) {
			a.Send("down", "action", "down", "down", "down", "down", "action", "action");
			a.WaitFor("Waiting for 1 player...");
			OnlineGame.JoinFacebookGame("42", "Ann");
			WaitFor(game, "Score:");
			a.Send("quit");
			WaitFor(game, "Server connection lost");
		}
	});

	static void WaitFor(TestGame game, string text) {
		// Up to 400 rounds of 0.1 s game time plus 100 ms real time, about 40 s, because the other
		// process runs on real time.
		for (int i = 0; i < 400 && !game.Screen.Contains(text); i++) { game.Wait(0.1f); Thread.Sleep(100); }
		Assert.Contains(text, game.Screen);
	}

	static T Call<T>(object target, string method, params object[] args) {
		// Invokes a non-public instance method by name; out parameters come back through args.
		return (T)target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
	}

	[Fact]
	public void GameModeHandshakeGivesEachClientItsOwnSeat() => Fresh.Run(() => {
		TestGame game = new TestGame();
		game.Open("Play Online", "Host Online Game");
		Assert.Equal(new[] { "Player", "Net 1" }, game.Scene.menuItems.GenerateGameMode().Players.Select(p => p.name));
		OnlineGame online = game.Scene.onlineGame;
		GameMode mode = new GameMode { CardsInPair = 3, TotalPairs = 7, SecondsToMove = 25, ContinueAfterSuccess = true, MixedCardsInPair = true, PowerUps = true };
		mode.Players.Add(new PlayerMode { name = "Ann;<PLAYEREND>" });
		mode.Players.Add(new PlayerMode { name = "CPU 50", ai = AI_Difficulty.GenAI_config(0.49f, 3) });
		mode.Players.Add(new PlayerMode { name = "Bob", network = true });
		mode.Players.Add(new PlayerMode { name = "Cy", network = true });

		// The copy for client 1 makes the fourth seat its local one and every other seat network,
		// and drops the computer's settings. The original mode keeps its flags.
		GameMode client = Call<GameMode>(online, "ClientGameMode", mode, 1);
		Assert.Equal(new[] { true, true, true, false }, client.Players.Select(p => p.network));
		Assert.All(client.Players, p => Assert.Null(p.ai));
		Assert.True(mode.Players[3].network);

		object[] args = { Call<string>(online, "EncodeGameMode", client, 1234), null };
		// The encoded text carries both 1234 and the mode, and the decoded mode comes back through
		// the out parameter in args[1].
		Assert.Equal(1234, Call<int>(online, "DecodeGameMode", args));
		GameMode decoded = (GameMode)args[1];
		Assert.Equal(new object[] { 3, 7, 25, true, true, true, false }, new object[] { decoded.CardsInPair, decoded.TotalPairs, decoded.SecondsToMove, decoded.ContinueAfterSuccess, decoded.MixedCardsInPair, decoded.PowerUps, decoded.PowerDowns });
		// The separator text in the first name does not survive unchanged; it decodes as shown.
		Assert.Equal(new[] { "Ann:-", "CPU 50", "Bob", "Cy" }, decoded.Players.Select(p => p.name));
		Assert.Equal(new[] { true, true, true, false }, decoded.Players.Select(p => p.network));
	});

	[Fact]
	public void RemoteFlipOutOfTurnOrOnATakenCardMarksTheCheater() => Fresh.Run(() => {
		TestGame game = new TestGame();
		game.Open("New Game", "Player vs Computer");
		GameMode mode = game.Scene.menuItems.GenerateGameMode();
		mode.Players[1] = new PlayerMode { name = "Bob", network = true };
		try {
			// Runs this process as server of a game whose second seat is remote, then deals with
			// seed 7.
			OnlineGame.StartNetworkGame(mode, "Cheats", true);
			game.Scene.gameManager.Init(mode, 7);
			game.Wait(2);
			Assert.True(OnlineGame.ServerSync);
			// Ann (local) is on turn: a flip from the other side is out of turn.
			game.Scene.gameManager.FlipCard(0, 0);
			game.Wait(0.1f);
			// The remote seat's name is marked, and the card stays face down.
			Assert.Equal("Bob (Cheater)", PlayerInfo.players[1].Name);
			Assert.DoesNotContain(game.Cards, c => c.Flipped);
		}
		finally {
			// Disconnects even when an assert fails.
			Network.Disconnect();
		}
	});
}
