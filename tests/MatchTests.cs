/*
 * Plays whole matches through the Game harness. Run takes text commands and returns what they
 * printed, and the tests then read sprite names, positions, angles and physics state of named
 * objects. Cases cover the kickoff layout, holding a jump, the half-second touch lockout, CPU
 * play, goals against the bar, five-goal wins and arms following their bodies. Each test disposes
 * its own Game through a using declaration.
 */
using UnityEngine;
using Xunit;

public class MatchTests
{
    [Theory]
    [InlineData("tap StartGameBtn", "1P", -2.3f, -10f)]
    [InlineData("keydown space", "2P", -2.3f, -2.3f)]
    [InlineData("tap StartGameBtn", "0P", -10f, -10f)]
    public void StartingAGameShowsBothTeamsAndDropsThePuckAfterTheCountdown(string start, string players, float p1BtnY, float p2BtnY)
    {
        using var game = new Game();
        var puck = Game.Get<Rigidbody2D>("Puck");
        game.Run("tap " + players);

        Assert.Contains("music song1", game.Run(start));
        // With no team picked, P1 wears team 0's sprites and P2 wears team 7's.
        Assert.Equal(1.4f, Game.Position("Main Camera").y, 3);
        Assert.Equal("fBody0", Game.Sprite("P1FwdBody"));
        Assert.Equal("gArm0", Game.Sprite("P1GoalieArm"));
        Assert.Equal("fBody7", Game.Sprite("P2FwdBody"));
        Assert.Equal("flag7", Game.Sprite("P2Flag"));
        Assert.Equal(p1BtnY, Game.Position("P1Btn").y, 3);
        Assert.Equal(p2BtnY, Game.Position("P2Btn").y, 3);
        Assert.True(puck.isKinematic);

        // The puck stays kinematic through the 2.3-second countdown and only falls under physics
        // after it.
        game.Run("wait 2.3");
        Assert.False(puck.isKinematic);
    }

    [Theory]
    [InlineData("1P", "keydown d", "keyup d", "P1", 250, 160, "button1", "button0")]
    [InlineData("1P", "down P1Btn", "up P1Btn", "P1", 250, 160, "button1", "button0")]
    [InlineData("2P", "down P2Btn", "up P2Btn", "P2", 110, 200, "button3", "button2")]
    public void HoldingAJumpRaisesBothArmsAndReleasingBringsThemBack(string players, string press, string release, string side, float forward, float goalie, string pressed, string released)
    {
        using var game = new Game();
        game.Run("tap " + players, "tap StartGameBtn", "wait 2.3");

        Assert.Contains("sound sound0", game.Run(press, "wait 0.5"));
        Assert.Equal(pressed, Game.Sprite(side + "Btn"));
        Assert.InRange(Game.Angle(side + "FwdArm"), forward - 20, forward + 20);
        Assert.InRange(Game.Angle(side + "GoalieArm"), goalie - 20, goalie + 20);

        game.Run(release, "wait 0.5");
        Assert.Equal(released, Game.Sprite(side + "Btn"));
        // Euler angles wrap at 360, so an arm at rest can read just above 0 or just below 360, and
        // both are accepted.
        Assert.True(Game.Angle(side + "FwdArm") <= 20 || Game.Angle(side + "FwdArm") >= 340);
        Assert.True(Game.Angle(side + "GoalieArm") <= 20 || Game.Angle(side + "GoalieArm") >= 340);
    }

    [Fact]
    public void ATouchWithinHalfASecondOfThePressIsIgnored()
    {
        using var game = new Game();
        // The tap counts as the first press. An immediate down falls inside the half-second
        // lockout and leaves the button unpressed, while a down after 0.5 seconds is taken.
        game.Run("tap StartGameBtn", "wait 2.3", "tap P1Btn");

        game.Run("down P1Btn");
        Assert.Equal("button0", Game.Sprite("P1Btn"));

        game.Run("up P1Btn", "wait 0.5", "down P1Btn");
        Assert.Equal("button1", Game.Sprite("P1Btn"));
    }

    [Theory]
    [InlineData("0P", true)]
    [InlineData("1P", false)]
    public void TheCpuJumpsForTheSidesNoHumanPlays(string players, bool cpuPlaysP1)
    {
        using var game = new Game();
        game.Run("tap " + players, "tap StartGameBtn");

        bool p1Jumped = false, p2Jumped = false;
        // A hundred 0.1-second steps give ten seconds of play. Each sample ORs into its flag, so
        // one frame in the pressed sprite is enough.
        for (int i = 0; i < 100; i++)
        {
            game.Run("wait 0.1");
            p1Jumped |= Game.Sprite("P1Btn") == "button1";
            p2Jumped |= Game.Sprite("P2Btn") == "button3";
        }

        Assert.Equal(cpuPlaysP1, p1Jumped);
        Assert.True(p2Jumped);
    }

    [Theory]
    [InlineData(4.5f, 1, "score0", "score1", "actionText1")]
    [InlineData(-4.5f, 1, "score1", "score0", "actionText1")]
    [InlineData(4.5f, 4, "score0", "score0", "actionText0")]
    public void APuckPastAGoalLineScoresBelowTheBarAndIsDroppedAgain(float x, float y, string p1Score, string p2Score, string actionText)
    {
        using var game = new Game();
        var puck = Game.Get<Transform>("Puck");
        game.Run("tap StartGameBtn", "wait 2.3");

        game.Run($"puck {x} {y}");
        Assert.Equal(p1Score, Game.Sprite("P1Score"));
        Assert.Equal(p2Score, Game.Sprite("P2Score"));
        Assert.Equal(actionText, Game.Sprite("ActionText"));

        game.Run("wait 1.3");
        Assert.Equal(0, puck.position.x, 3);
        Assert.Equal(3.5f, puck.position.y, 3);
    }

    [Fact]
    public void ANormalMatchEndsAtFiveGoalsWithTheWinnersName()
    {
        using var game = new Game();
        game.Run("tap 2P", "tap P2TeamBtn", "tap Flag3", "tap StartGameBtn", "wait 2.3");

        // The score sprite updates at once, but GameOver appears only after a further 0.3 seconds.
        game.Score(2, 5);
        Assert.Equal("score5", Game.Sprite("P2Score"));
        Assert.False(Game.Active("GameOver"));

        game.Run("wait 0.3");
        Assert.True(Game.Active("GameOver"));
        Assert.Equal("name3", Game.Sprite("WinnerName"));
    }

    [Fact]
    public void EachArmIsPinnedToItsOwnBodysTop()
    {
        using var game = new Game();
        var body = GameObject.Find("P2FwdBody").transform;

        // A 90-degree turn about z points up along -x and right along +y, so the arm is expected
        // at the body position plus (-1.366, -0.066). One engine frame lets it follow.
        body.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
        Engine.Frame();

        var expected = body.position + body.up * 1.366f - body.right * 0.066f;
        Assert.Equal(expected.x, Game.Position("P2FwdArm").x, 3);
        Assert.Equal(expected.y, Game.Position("P2FwdArm").y, 3);
    }
}
