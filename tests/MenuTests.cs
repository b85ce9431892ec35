/*
 * Exercises the menu screens: the markers for player count and game mode, the team chooser and its
 * previews, the buy prompt for locked flags in the free game, the quit dialog and the two
 * social-page buttons. Each test starts a fresh Game and checks which screens are active and which
 * sprites they show.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayerCountAndModeMoveTheMarkersAndKingOfTheHillForcesOnePlayer()
    {
        using var game = new Game();

        game.Run("tap 0P");
        Assert.Equal(Game.Position("0P"), Game.Position("PCSelected"));
        game.Run("tap 2P");
        Assert.Equal(Game.Position("2P"), Game.Position("PCSelected"));

        // King of the hill moves the player-count marker to 1P. It hides P2's preview behind an
        // unknown-opponent sprite.
        game.Run("tap KOTHBtn");
        Assert.Equal(Game.Position("1P"), Game.Position("PCSelected"));
        Assert.Equal(Game.Position("KOTHBtn"), Game.Position("GMSelected"));
        Assert.True(Game.Get<SpriteRenderer>("OpponentUnknown").enabled);
        Assert.False(Game.Get<SpriteRenderer>("P2MenuBody").enabled);

        // Each of these three taps is refused in king of the hill, and each refusal prints sound4
        // once. That is why the matches are counted rather than just searched for.
        string refused = game.Run("tap 0P", "tap 2P", "tap P2TeamBtn");
        Assert.Equal(3, Regex.Matches(refused, "sound sound4").Count);
        Assert.Equal(Game.Position("1P"), Game.Position("PCSelected"));
        Assert.False(Game.Active("TeamChooser"));

        game.Run("tap NormalBtn");
        Assert.False(Game.Get<SpriteRenderer>("OpponentUnknown").enabled);
        Assert.True(Game.Get<SpriteRenderer>("P2MenuName").enabled);
        Assert.Equal(Game.Position("NormalBtn"), Game.Position("GMSelected"));
    }

    [Theory]
    [InlineData("P1TeamBtn", "P1")]
    [InlineData("P2TeamBtn", "P2")]
    public void AFlagSetsThatSidesPreviewAndReturnsToTheMenu(string button, string side)
    {
        using var game = new Game();

        game.Run("tap " + button);
        Assert.True(Game.Active("TeamChooser"));
        Assert.False(Game.Active("MainMenu"));

        game.Run("tap Flag4");
        Assert.True(Game.Active("MainMenu"));
        Assert.False(Game.Active("TeamChooser"));
        Assert.Equal("fBody4", Game.Sprite(side + "MenuBody"));
        Assert.Equal("fArm4", Game.Sprite(side + "MenuArm"));
        Assert.Equal("flag4", Game.Sprite(side + "MenuFlag"));
        Assert.Equal("name4", Game.Sprite(side + "MenuName"));
    }

    [Fact]
    public void ALockedFlagInTheFreeVersionAsksToBuyAndLeavesTheTeam()
    {
        using var game = new Game();

        game.Run("tap P1TeamBtn");
        // In the free game a locked flag shows sprite flag18 in place of its own. Tapping it
        // leaves both the chooser and the menu for the buy prompt.
        Assert.Equal("flag18", Game.Sprite("Flag12"));
        game.Run("tap Flag12");
        Assert.True(Game.Active("PlzBuy"));
        Assert.False(Game.Active("TeamChooser"));
        Assert.False(Game.Active("MainMenu"));

        game.Run("tap AcceptBtn");
        Assert.False(Game.Active("PlzBuy"));
        Assert.True(Game.Active("MainMenu"));
        // Accepting the prompt returns to the menu with P1 still on team 0, and an unlocked flag
        // such as 9 can still be chosen.
        Assert.Equal("fBody0", Game.Sprite("P1MenuBody"));

        game.Run("tap P1TeamBtn", "tap Flag9");
        Assert.Equal("fBody9", Game.Sprite("P1MenuBody"));
    }

    [Fact]
    public void APaidGameChoosesEveryFlag()
    {
        // With paid set, flag 12 shows its own sprite and is chosen like any other.
        using var game = new Game(paid: true);

        game.Run("tap P2TeamBtn");
        Assert.Equal("flag12", Game.Sprite("Flag12"));
        game.Run("tap Flag12");

        Assert.False(Game.Active("PlzBuy"));
        Assert.Equal("fBody12", Game.Sprite("P2MenuBody"));
    }

    [Fact]
    public void TheQuitDialogClosesOrQuits()
    {
        using var game = new Game();

        game.Run("tap MenuQuitBtn");
        Assert.True(Game.Active("ReallyQuit"));
        Assert.False(Game.Active("MainMenu"));

        game.Run("tap DontQuit");
        Assert.False(Game.Active("ReallyQuit"));
        Assert.True(Game.Active("MainMenu"));
        Assert.False(Engine.QuitRequested);

        // Confirming the quit prints quit and sets Engine.QuitRequested, which stayed false when
        // the dialog was dismissed.
        Assert.Contains("quit", game.Run("tap MenuQuitBtn", "tap YesQuit"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void FacebookAndTwitterOpenTheirPages()
    {
        using var game = new Game();

        Assert.Contains("open http://facebook.com/", game.Run("tap Facebook"));
        Assert.Contains("open http://twitter.com/", game.Run("tap Twitter"));
    }
}
