using Xunit;

public class MenuTests
{
	[Fact]
	public void StartShowsTheMainMenuWithNewGameHighlighted() => Fresh.Run(() => {
		TestGame game = new TestGame();
		Assert.Equal(new[] { "  CardMatch 3D", "> New Game", "  Play Online", "  Progress", "  Theme", "  Settings", "  Credits", "  Unlock Full Version", "  Exit" }, game.Rows);
		game.Do("down");
		Assert.Equal("Play Online", game.Highlighted);
		game.Do("up", "up");
		Assert.Equal("New Game", game.Highlighted);
	});
}
