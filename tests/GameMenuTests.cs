/*
 * Drives a scripted game session through Game.Run commands and checks the in-game menus: pausing
 * freezes time and the puck and resuming restarts them, rematch and quit work from both the pause
 * menu and the game-over screen, and only the unpaid build shows interstitial ads on quitting.
 * Each test creates a disposable Game, starts a match with taps and waits, then asserts on active
 * objects, Time.timeScale, sprites, positions and printed output.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameMenuTests
{
    [Theory]
    [InlineData("1P", "keydown escape")]
    [InlineData("0P", "keydown escape")]
    [InlineData("2P", "keydown escape")]
    [InlineData("1P", "tap MenuBtn")]
    public void PausingStopsTimeAndResumeGoesOn(string players, string pause)
    {
        using var game = new Game();
        var puck = Game.Get<Transform>("Puck");
        // The 2.3-second wait lets play run before pausing; the last assertion needs the puck to
        // move after resume.
        game.Run("tap " + players, "tap StartGameBtn", "wait 2.3");

        // A held Escape pauses once: resuming while it is still down does not pause again.
        game.Run(pause);
        Assert.True(Game.Active("GameMenu"));
        Assert.Equal(0, Time.timeScale);
        // If the position is still equal after a one-second wait, a timeScale of 0 has halted
        // movement.
        var stopped = puck.position;
        game.Run("wait 1");
        Assert.Equal(stopped, puck.position);

        game.Run("tap ResumeBtn", "wait 0.2");
        Assert.False(Game.Active("GameMenu"));
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(stopped, puck.position);
    }

    [Theory]
    [InlineData(1, "tap MenuBtn", "RematchBtn")]
    [InlineData(1, "tap MenuBtn", "QuitGameBtn")]
    [InlineData(5, "wait 0.3", "RematchBtnGO")]
    [InlineData(5, "wait 0.3", "QuitGameBtnGO")]
    public void RematchStartsAgainAtNilAndQuitReturnsToTheMainMenu(int goals, string open, string button)
    {
        using var game = new Game();
        game.Run("tap 2P", "tap StartGameBtn", "wait 2.3");
        // With five goals the test only waits and then taps the GO buttons on the game-over
        // screen. With one goal the match goes on, so the pause menu is used.
        game.Score(1, goals);
        game.Run(open);

        string printed = game.Run("tap " + button);

        Assert.False(Game.Active("GameMenu"));
        Assert.False(Game.Active("GameOver"));
        Assert.Equal(1, Time.timeScale);
        // A rematch leaves the camera at match height, 1.4 compared to three decimals. Quitting
        // moves it to 15 and restarts the menu music.
        if (button.StartsWith("Rematch"))
        {
            Assert.Equal("score0", Game.Sprite("P1Score"));
            Assert.Equal(1.4f, Game.Position("Main Camera").y, 3);
        }
        else
        {
            Assert.Contains("music song0", printed);
            Assert.Equal(15, Game.Position("Main Camera").y);
        }
    }

    [Theory]
    [InlineData(false, 1, 1, 2)]
    [InlineData(true, 0, 0, 0)]
    public void TheFreeVersionShowsAnAdOnTheFirstQuitThenOnEverySecond(bool paid, int first, int second, int third)
    {
        using var game = new Game(paid: paid);
        int[] shown = new int[3];

        for (int i = 0; i < 3; i++)
        {
            game.Run("tap StartGameBtn", "tap MenuBtn", "tap QuitGameBtn");
            // Printed builds up across loops, so the count is cumulative: the free build's 1, 1, 2
            // means ads on the first and third quit.
            shown[i] = Regex.Matches(game.Printed, "interstitial shown").Count;
        }

        Assert.Equal(new[] { first, second, third }, shown);
    }
}
