/*
 * Drives the menus through rows and input commands: the main menu's layout and movement, settings
 * that act on the scene and survive a restart, help pages, and the credits and exit rows.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The settings rows after the changes made in the test below, with the highlight on Back.
	/// </summary>
	static readonly string[] changedSettings = { "  Settings", "  Music Volume: 74", "  Sound Volume: 100", "  Shadows: Off", "  Motion Blur: Off", "  Decorations: Off", "  Camera Floating: 99", "  Card Flip Speed: 1", "  Card Highlight Sound: Off", "> Back" };

	[Fact]
	public void StartShowsTheMainMenuWithNewGameHighlighted() => Fresh.Run(() => {
		TestGame game = new TestGame();
		Assert.Equal(new[] { "  CardMatch 3D", "> New Game", "  Play Online", "  Progress", "  Theme", "  Settings", "  Credits", "  Unlock Full Version", "  Exit" }, game.Rows);
		game.Do("down");
		Assert.Equal("Play Online", game.Highlighted);
		// The second up leaves the highlight on New Game instead of moving it onto the title.
		game.Do("up", "up");
		Assert.Equal("New Game", game.Highlighted);
	});

	[Fact]
	public void SettingsTakeEffectAndAreKeptAcrossStarts() {
		Fresh.Run(() => {
			TestGame game = new TestGame();
			game.Open("Settings");
			game.Select("Music Volume");
			// Music volume starts at 75 and moves 1 per step. So 76 sets the music source to 0.76,
			// and the two lefts that follow end at 74.
			game.Do("right");
			Assert.Equal("Music Volume: 76", game.Highlighted);
			Assert.Equal(0.76f, Object.FindObjectOfType<SoundEffect>().music.volume, 3);
			game.Do("left", "left");
			// Opening a toggle row switches it off.
			game.Open("Shadows", "Motion Blur", "Decorations", "Card Highlight Sound");
			game.Select("Camera Floating");
			// One step left shows 99, a camera value of 0.99.
			game.Do("left");
			game.Select("Card Flip Speed");
			// One step right shows flip speed 1 while the stored speed is 1.03.
			game.Do("right");
			game.Select("Back");
			Assert.Equal(changedSettings, game.Rows);
			Assert.Equal(LightShadows.None, game.Scene.sceneLight.shadows);
			Assert.Null(game.Scene.menuStripes.hudMotionBlur.GetComponent<AmplifyMotionEffect>());
			Assert.False(MenuItems.Decorations || MenuItems.CardSelectSound);
			Assert.Equal(0.99f, MenuItems.cameraMov, 3);
			Assert.Equal(1.03f, MenuItems.FlipSpeed, 3);
			Assert.Equal(0.74f, SoundEffect.MusicVolume, 3);
		});
		// A new start on the same files loads the saved settings and applies them again to the
		// light and music.
		Fresh.Restart(() => {
			TestGame game = new TestGame();
			game.Open("Settings");
			game.Select("Back");
			Assert.Equal(changedSettings, game.Rows);
			Assert.Equal(LightShadows.None, game.Scene.sceneLight.shadows);
			Assert.Equal(0.74f, Object.FindObjectOfType<SoundEffect>().music.volume, 3);
		});
	}

	[Fact]
	public void HelpOpensOnlyForRowsWithAHelpRecord() => Fresh.Run(() => {
		TestGame game = new TestGame();
		game.Open("Settings");
		game.Select("Music Volume");
		// Help on a row without a help record changes nothing: the value stays 75 and all ten rows
		// remain.
		game.Do("help");
		Assert.Equal("Music Volume: 75", game.Highlighted);
		Assert.Equal(10, game.Rows.Count);
		game.Select("Shadows");
		string help = game.Do("help");
		Assert.Contains("Determines whether to render real-time shadows", help);
		Assert.DoesNotContain("Music Volume", help);
		game.Open("Back");
		Assert.Equal("  Settings", game.Rows[0]);
		Assert.Equal(10, game.Rows.Count);
	});

	[Fact]
	public void CreditsWebsiteAndExit() => Fresh.Run(() => {
		TestGame game = new TestGame();
		Assert.Contains("Created by: Alex Example", game.Open("Credits"));
		Assert.Contains("OpenURL: http://game-site.example", game.Open("Open Website"));
		// Back from the exit prompt cancels it, so quit is requested only after Confirm.
		game.Open("Back", "Exit", "Back");
		Assert.Equal("  CardMatch 3D", game.Rows[0]);
		Assert.False(Host.QuitRequested);
		Assert.Contains("Quit", game.Open("Exit", "Confirm"));
		Assert.True(Host.QuitRequested);
	});
}
