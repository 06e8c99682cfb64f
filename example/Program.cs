using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs frames in real time and takes commands from standard input,
/// printing the screen after each one.
/// </summary>
public static class Program
{
	const string USAGE = "usage: Example [--kongregate \"id|name|token\"] [--facebook-user ID] [--facebook-invite HOST_ID]";

	public static int Main(string[] args) {
		string kongregate = null, invite = null;
		for (int i = 0; i < args.Length; i++) {
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i]) {
			case "--kongregate": kongregate = value; i++; break;
			case "--facebook-user": FB.UserId = value; i++; break;
			case "--facebook-invite": invite = value; i++; break;
			default: Console.Error.WriteLine(USAGE); return 2;
			}
			if (value == null) { Console.Error.WriteLine(USAGE); return 2; }
		}

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Driver driver = new Driver(SceneBuilder.Build(), true);
		driver.Frames(1);
		Console.Write(driver.Screen());
		driver.Frames(44);
		// The host page's part: the Kongregate API and the Facebook canvas answer once the game runs.
		if (kongregate != null) driver.Scene.kongregate.SendMessage("OnKongregateAPILoaded", kongregate);
		if (invite != null) OnlineGame.JoinFacebookGame(invite, "Invite");
		Console.WriteLine();
		Console.Write(driver.Screen());

		while (!Host.QuitRequested) {
			string line;
			if (lines.TryTake(out line)) {
				bool goOn = driver.Command(line);
				Console.WriteLine();
				Console.Write(driver.Screen());
				if (!goOn) break;
			}
			else if (lines.IsCompleted) {
				break;
			}
			else {
				driver.Frames(1);
			}
		}
		return 0;
	}
}
