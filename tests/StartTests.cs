/*
 * Checks the first screen at two resolutions: the menu camera height, the start sounds, and side
 * buttons mirrored about x 0.
 */
using Xunit;

public class StartTests
{
    [Theory]
    [InlineData(1280, 720, 5.5f)]
    [InlineData(1024, 768, 4.2f)]
    public void StartsOnTheMainMenuWithTheButtonsPlacedForTheScreen(int width, int height, float x)
    {
        using var game = new Game(width, height);

        Assert.Equal(15, Game.Position("Main Camera").y);
        Assert.True(Game.Active("StartGameBtn"));
        Assert.False(Game.Active("TeamChooser"));
        Assert.Contains("sound sound16", game.Printed);
        Assert.Contains("music song0", game.Printed);
        // The button x depends on the screen shape: 5.5 at 1280x720 and 4.2 at 1024x768.
        Assert.Equal(x, Game.Position("P1Btn").x, 3);
        Assert.Equal(-x, Game.Position("P2Btn").x, 3);
    }
}
