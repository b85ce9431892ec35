/*
 * Runs king-of-the-hill tournaments, in which P1 faces a series of CPU opponents. Each result
 * string is played match by match, and the tests check the opponent order and which ending sprite
 * the game-over screen shows.
 */
using System.Linq;
using Xunit;

public class TournamentTests
{
    private static Game Tournament()
    {
        var game = new Game();
        game.Run("tap KOTHBtn", "tap StartGameBtn", "wait 2.3");
        return game;
    }

    /// <summary>
    /// Five goals for one side, then the wait for what follows.
    /// </summary>
    private static void Match(Game game, char result)
    {
        // A 'W' gives side 1 the five goals; any other character gives them to side 2.
        game.Score(result == 'W' ? 1 : 2, 5);
        game.Run("wait 2");
    }

    [Fact]
    public void ThreeDifferentOpponentsFollowOneAnotherAsP1Wins()
    {
        using var game = Tournament();
        // Team 0 is P1's default team. The three opponents must be distinct and must not include
        // it.
        var opponents = Game.Get<Controls>("Game").wcOpponents;

        Assert.Equal(3, opponents.Distinct().Count());
        Assert.DoesNotContain(0, opponents);
        Assert.Equal("fBody" + opponents[0], Game.Sprite("P2FwdBody"));

        Match(game, 'W');
        Assert.Equal("fBody" + opponents[1], Game.Sprite("P2FwdBody"));
        Assert.Equal("score0", Game.Sprite("P1Score"));
        Assert.False(Game.Active("GameOver"));
    }

    [Theory]
    [InlineData("L", "actionText8")]
    [InlineData("WWW", "actionText7")]
    [InlineData("WWL", "actionText6")]
    [InlineData("WLW", "actionText5")]
    [InlineData("WLL", "actionText8")]
    public void TheTournamentEndsInItsPlace(string results, string ending)
    {
        using var game = Tournament();

        foreach (char result in results)
            Match(game, result);

        Assert.True(Game.Active("GameOver"));
        Assert.Equal(ending, Game.Sprite("ActionText"));
    }
}
