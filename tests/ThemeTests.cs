/*
 * Exercises the example's menus and scenes through TestGame, feeding commands and raw button
 * presses and then checking menu rows and scene objects. Locked rows are checked to open the
 * purchase menu, where buying fails until PlatformStore.SetPaidForTest marks the game as paid.
 * After that, each paid theme must pass through a download page before its environment replaces
 * the current one. The last test runs Fresh.Restart after Fresh.Run and expects the Fantasy
 * environment in the new game.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ThemeTests
{
	/// <summary>Presses Action on the row, then runs frames one by one until a row matches the pattern (false when none does within a second).</summary>
	static bool ActionShows(TestGame game, string row, string pattern) {
		// Stepping one frame at a time lets a short-lived row such as "Processing..." or a
		// download percentage be matched before it is replaced.
		game.Select(row);
		bool seen = false;
		for (int i = 0; i < 60 && !seen; i++) {
			// Action stays down for the first PRESS_FRAMES frames and is up afterwards, so it
			// counts as a single press.
			Host.SetButton("Action", i < Driver.PRESS_FRAMES);
			game.Driver.Frames(1);
			seen = game.Rows.Any(r => Regex.IsMatch(r, pattern));
		}
		// If the pattern matched while Action was still down, the loop exits with the button held,
		// so it is released here before the next command.
		Host.SetButton("Action", false);
		return seen;
	}

	static GameObject[] Flocks() {
		// Enumerating the Transform yields inactive children too, so flocks hidden by the
		// Decorations setting are still returned and counted.
		return Environment.ActiveEnvironment.transform.Find("Butterflies").Cast<Transform>().Select(t => t.gameObject).ToArray();
	}

	[Fact]
	public void FullVersionRowsOpenThePurchaseMenuWhereBuyingFails() => Fresh.Run(() => {
		TestGame game = new TestGame();
		// Each path ends in a row that is locked before purchase. Opening it must land on the
		// purchase menu.
		string[][] locked = { new[] { "Theme" }, new[] { "Unlock Full Version" }, new[] { "New Game", "Custom Game" },
			new[] { "New Game", "Special Modes", "Triples" }, new[] { "New Game", "Special Modes", "First takes all" }, new[] { "New Game", "Special Modes", "Lucky Pair" } };
		foreach (string[] rows in locked) {
			game.Open(rows);
			Assert.Equal(new[] { "  Unlock Full Version", "> Buy now!" }, game.Rows.Take(2));
			game.Open("Cancel");
			Assert.Equal("  CardMatch 3D", game.Rows[0]);
			// The Unlock row goes straight to the purchase menu and is skipped for the help check.
			if (rows[0] == "Unlock Full Version") continue;
			// The help page's title row is gated as the row itself is.
			game.Open(rows.Take(rows.Length - 1).ToArray());
			game.Select(rows.Last());
			game.Do("help");
			game.Open(rows.Last());
			Assert.Equal(new[] { "  Unlock Full Version", "> Buy now!" }, game.Rows.Take(2));
			game.Open("Cancel");
		}
		game.Open("Theme");
		// Without the paid flag, the purchase shows "Processing..." and then, a second later,
		// "Failed!".
		Assert.True(ActionShows(game, "Buy now!", "^> Processing...$"));
		game.Wait(1f);
		Assert.Equal(new[] { "  Unlock Full Version", "  Failed!" }, game.Rows.Take(2));
		game.Open("Back");
		Assert.Equal("  CardMatch 3D", game.Rows[0]);
		// After the failure the main menu still offers the unlock row.
		Assert.Equal("Unlock Full Version", game.Rows[7].Substring(2));
		game.Open("New Game", "Special Modes");
		game.Select("2 or 3?");
		game.Do("help");
		game.Open("2 or 3?");
		Assert.Equal(new[] { "  2 or 3?", "> Start Game!" }, game.Rows.Take(2));
	});

	[Fact]
	public void TropicalButterfliesWakeNearAFlipAndHideWithDecorationsOff() => Fresh.Run(() => {
		TestGame game = new TestGame();
		Assert.Equal("Tropical(Clone)", Environment.ActiveEnvironment.name);
		Assert.Equal(6, Flocks().Length);
		game.Open("Settings", "Decorations");
		Assert.All(Flocks(), f => Assert.False(f.activeSelf));
		game.Open("Decorations", "Back");
		Assert.All(Flocks(), f => Assert.True(f.activeSelf));

		game.Open("New Game", "Player vs Computer", "Start Game!");
		Butterfly sitting = null;
		Card near = null;
		// Gives up after 60 waits of half a second, or 30 s. Moments when it is not the seat's
		// turn, or when any card collider is off, are skipped.
		for (int i = 0; i < 60 && near == null; i++) {
			game.Wait(0.5f);
			if (!game.MyTurn() || game.Cards.Any(c => !c.collider.enabled)) continue;
			// Pairs each butterfly whose flockControl is off with every face-down card and keeps
			// the pair with the shortest distance.
			var pick = (from b in Object.FindObjectsOfType<Butterfly>() where !b.flockControl.enabled
				from c in game.Cards where !c.Taken && !c.Flipped
				orderby Vector3.Distance(c.transform.position, b.transform.parent.position) select new { b, c }).FirstOrDefault();
			if (pick != null) { sitting = pick.b; near = pick.c; }
		}
		Assert.True(near != null, "no butterfly sat down (flockControl still enabled) in 30 s of play");
		Assert.True(Vector3.Distance(near.transform.position, sitting.transform.parent.position) < 1.5f);
		game.Flip(near);
		Assert.True(near.Flipped);
		// Flipping the nearby card re-enables the sitting butterfly's flockControl.
		Assert.True(sitting.flockControl.enabled);
	});

	static string[] ThemeRows(string theme) {
		return new[] { "  Theme", "> Global: " + theme, "  Cards: " + theme, "  Sound: " + theme, "  Scene: " + theme, "  Back" };
	}

	[Fact]
	public void PaidThemesDownloadOnceAndDressTheScene() {
		Fresh.Run(() => {
			TestGame game = new TestGame();
			game.Open("Theme");
			PlatformStore.SetPaidForTest(true);
			game.Open("Buy now!");
			game.Wait(1f);
			Assert.Equal("  Complete!", game.Rows[1]);
			game.Open("Back");
			Assert.DoesNotContain(game.Rows, r => r.Contains("Unlock"));
			game.Select("Credits");
			game.Do("down");
			// The unlock row is gone, so Exit now follows Credits directly.
			Assert.Equal("Exit", game.Highlighted);
			game.Open("Theme");
			Assert.Equal(ThemeRows("Tropical"), game.Rows);
			game.Open("Global: ", "Global: Fantasy", "Cancel");
			Assert.Equal(ThemeRows("Tropical"), game.Rows);
			// The first name in each pair is the menu label and the second is the environment
			// object's name prefix, for example "Sci-Fi" → "SciFi(Clone)".
			foreach (string[] theme in new[] { new[] { "Sci-Fi", "SciFi" }, new[] { "Simple", "Simple" }, new[] { "Fantasy", "Fantasy" } }) {
				game.Open("Global: ", "Global: " + theme[0]);
				Assert.Equal("  Download Required", game.Rows[0]);
				Assert.True(ActionShows(game, "Continue", "^  Downloading: [0-9]+%$"));
				game.Wait(1f);
				Assert.Equal(ThemeRows(theme[0]), game.Rows);
				// Single also fails if the previous environment is still present.
				Assert.Equal(theme[1] + "(Clone)", Object.FindObjectsOfType<Environment>().Single().name);
			}
			FANT_Environment fantasy = Environment.ActiveEnvironment.GetComponent<FANT_Environment>();
			game.Open("Back", "New Game", "Player vs Computer", "Start Game!");
			for (int i = 0; i < 20 && !game.MyTurn(); i++) game.Wait(0.25f);
			Assert.False(fantasy.windRepel.gameObject.activeSelf);
			// A two-frame raw Action press flips the highlighted card, which must switch on the
			// Fantasy windRepel object.
			Host.SetButton("Action", true);
			game.Driver.Frames(2);
			Host.SetButton("Action", false);
			Assert.True(game.HighlightedCard.Flipped);
			Assert.True(fantasy.windRepel.gameObject.activeSelf);
		});
		// The new game after the restart must come up with the last theme chosen.
		Fresh.Restart(() => {
			new TestGame();
			Assert.Equal("Fantasy(Clone)", Environment.ActiveEnvironment.name);
		});
	}
}
