/*
 * Drives the game through Host just as typed commands would, and checks the printed lines or
 * objects reached through Engine.Objects and the singletons. Play starts afresh with Host.Start
 * and returns only the last command's output. Tests that call Host.Run afterwards carry on in that
 * same world. The path arrays build on each other, each adding the steps to the next screen. A few
 * cases that no command reaches call the scripts directly, such as SelectLevel with an unknown
 * name or MatchEnd.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What the game does, played through the host's scenes as a player types them. One class: the world is static.
public class GameTests
{
    /// <summary>
    /// Any button leaves the title screen, then Strike and Glory lead to character select.
    /// </summary>
    static readonly string[] ToCharacterSelect = { "press 1 UISubmit", "click Strike", "click Glory" };
    /// <summary>
    /// Each player picks the character under its selector, and Confirm becomes interactable only
    /// once every player has picked.
    /// </summary>
    static readonly string[] ToStageSelect = ToCharacterSelect.Concat(new[] { "press 1 UISubmit", "press 2 UISubmit", "click Confirm" }).ToArray();
    static readonly string[] ToMatch = ToStageSelect.Append("click Dojo").ToArray();

    // A new start, then each command; returns what the last one printed.
    static string Play(params string[] commands)
    {
        // With no commands, the result is Start's own output.
        string output = Host.Start();
        foreach (var command in commands) { output = Host.Run(command); }
        return output;
    }

    static string Play(string[] path, params string[] commands) { return Play(path.Concat(commands).ToArray()); }

    [Fact]
    public void TitleScreenOpensTheMainMenuOnAnyButton()
    {
        Assert.Contains("screen: StartScreen", Host.Start());
        // Strike belongs to the main menu screen, which is not on top yet, so the click is
        // refused.
        Assert.Contains("Strike is not an active, interactable button", Host.Run("click Strike"));
        // Player 2's Start action counts as the any-button press the title screen waits for.
        Assert.Contains("screen: MainMenuScreen", Host.Run("press 2 Start"));
    }

    [Fact]
    public void StrikeSetsTheModeAndOpensCharacterSelect()
    {
        var output = Play(ToCharacterSelect);
        Assert.Contains("screen: CharacterSelectScreen", output);
        Assert.Contains("mode StrikeForGlory", output);
        Assert.Contains("screen: StrikeScreen", Host.Run("press 1 UICancel"));
    }

    [Fact]
    public void SurvivalSetsTheModeThenTheDifficulty()
    {
        // The mode is already set when the survival screen opens, with Easy before any difficulty
        // is clicked.
        Assert.Contains("mode Survival, Easy", Play("press 1 UISubmit", "click Survival"));
        var output = Host.Run("click Hard");
        Assert.Contains("screen: CharacterSelectScreen", output);
        Assert.Contains("mode Survival, Hard", output);
        Assert.Contains("screen: SurvivalScreen", Host.Run("press 1 UICancel"));
    }

    [Fact]
    public void CreditsScrollFromTheirStartAndBothScreensGoBack()
    {
        Play("press 1 UISubmit", "click RecRoom", "click Credits");
        var scroll = Engine.Objects.Single(g => g.name == "CreditsScroll");
        Assert.True(scroll.GetComponent<Animation>().isPlaying);
        // Opening the credits resets the scroll to y = -650 before it plays.
        Assert.Equal(-650, scroll.GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Contains("screen: RecRoomScreen", Host.Run("press 1 UICancel"));
        Assert.False(scroll.GetComponent<Animation>().isPlaying);
        Assert.Contains("screen: MainMenuScreen", Host.Run("press 1 UICancel"));
    }

    [Fact]
    public void HelpAndOptionsGoesBackOnCancelAndOnItsButton()
    {
        Assert.Contains("screen: HelpAndOptionsScreen", Play("press 1 UISubmit", "click HelpAndOptions"));
        Assert.Contains("screen: MainMenuScreen", Host.Run("press 2 UICancel"));
        Host.Run("click HelpAndOptions");
        Assert.Contains("screen: MainMenuScreen", Host.Run("click Back"));
        Host.Run("click HelpAndOptions");
        Assert.Contains("screen: HelpAndOptionsScreen", Host.Run("hover Back"));
        // Player 1's cancel is set straight on the player and player 2's through Run, so both land
        // in the same frame; the screen still ends on the main menu.
        ReInput.players.GetPlayer(0).Press("UICancel");
        Assert.Contains("screen: MainMenuScreen", Host.Run("press 2 UICancel"));
        Host.Run("click HelpAndOptions");
        // With a custom history naming the help screen itself, one cancel must still leave the
        // main menu fully visible at alpha 1.
        PersistentSingleton<SlideManager>.Instance.SetCustomHistroy(SlideSingleton<HelpAndOptionsScreen>.Slide);
        Host.Run("press 1 UICancel");
        Assert.Equal(1, SlideSingleton<MainMenuScreen>.Slide.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        Assert.Contains("the game quits", Play("press 1 UISubmit", "click Exit"));
        // The Exit button's Application.Quit reaches Host through the quitting event.
        Assert.True(Host.Quit);
    }

    [Fact]
    public void PlayersMoveClampedPickAndConfirmOnlyWhenAllPicked()
    {
        // The selector starts on Knight, so three moves right stop at Ninja, the last of three.
        Assert.Contains("P1 on Ninja,", Play(ToCharacterSelect, "press 1 UIHorizontal", "press 1 UIHorizontal", "press 1 UIHorizontal"));
        Assert.Contains("P1 on Samurai,", Host.Run("press 1 -UIHorizontal"));
        // Only player 1 has picked, so player 2 shows its "none" sprite and Confirm stays off.
        Assert.Contains("P1 on Samurai, picked Samurai thumbnail | P2 on Knight, picked P2 none | confirm off", Host.Run("press 1 UISubmit"));
        Assert.Contains("Confirm is not an active, interactable button", Host.Run("click Confirm"));
        Assert.Contains("confirm on", Host.Run("press 2 UISubmit"));
        // Cancel clears only the canceling player's pick.
        Assert.Contains("P1 on Samurai, picked P1 none | P2 on Knight, picked Knight thumbnail | confirm off", Host.Run("press 1 UICancel"));
        // With no pick left, cancel leaves the screen and goes back to the strike screen.
        Assert.Contains("screen: StrikeScreen", Host.Run("press 1 UICancel"));
    }

    [Fact]
    public void PluggingAJoystickRedrawsThePlayers()
    {
        // With player 2 unplugged only one player counts, so player 1's pick alone turns Confirm
        // on.
        Assert.Contains("players 1", Play(ToCharacterSelect, "unplug 2"));
        Assert.Contains("picked Knight thumbnail | P2 unplugged on Knight, picked P2 none | confirm on", Host.Run("press 1 UISubmit"));
        // Plugging back in restores two players, and player 2 has no pick, so Confirm turns off.
        Assert.Contains("players 2 | P1 on Knight, picked Knight thumbnail | P2 on Knight, picked P2 none | confirm off", Host.Run("plug 2"));
    }

    [Fact]
    public void StageSelectShowsTheHoveredLevelAndIgnoresAnUnknownOne()
    {
        Assert.Contains("screen: StageSelectScreen", Play(ToStageSelect));
        Assert.Contains("stage Harbour", Host.Run("hover Harbour"));
        SlideSingleton<StageSelectScreen>.Instance.SelectLevel("Nowhere");
        // An unknown level loads nothing, and the main menu scene stays after a full second.
        Assert.Contains("screen: StageSelectScreen | scenes: MainMenu |", Host.Run("wait 1"));
        Assert.Contains("screen: CharacterSelectScreen", Host.Run("press 1 UICancel"));
    }

    [Fact]
    public void MatchOpensBehindTheVSScreenWithThePickedCharacters()
    {
        var output = Play(ToMatch);
        var shown = new[] { "overlay: VS", "scenes: Dojo", "announcement: ROUND 1", "overlay: none", "announcement: FIGHT !" };
        // The filter keeps only these exact lines, and the sequence check then demands that each
        // appears once and in this order.
        Assert.Equal(shown, output.Split('\n').Where(shown.Contains));
        // Neither player moved, so both picked Knight and the copies stand on the two spawn
        // points.
        Assert.Contains("level Dojo | placed Knight(Clone) at -3, Knight(Clone) at 3 |", output);
    }

    [Fact]
    public void PauseOpensOnceAndResumeOrCancelClosesIt()
    {
        Assert.Contains("screen: PauseMenuScreen | scenes: Dojo, Pause |", Play(ToMatch, "press 1 Pause"));
        // A second pause press from another player adds no second Pause scene.
        Assert.Contains("scenes: Dojo, Pause |", Host.Run("press 2 Pause"));
        Assert.Contains("screen: HelpAndOptionsScreen", Host.Run("click HelpAndOptions"));
        Assert.Contains("screen: PauseMenuScreen", Host.Run("press 1 UICancel"));
        Assert.Contains("scenes: Dojo |", Host.Run("click Resume"));
        Host.Run("press 1 Pause");
        // Cancel on the pause menu closes the Pause scene as well, leaving no screen.
        Assert.Contains("screen: none | scenes: Dojo |", Host.Run("press 1 UICancel"));
    }

    [Fact]
    public void RestartReloadsTheLevelWithTheCharactersPlacedAnew()
    {
        var output = Play(ToMatch, "press 1 Pause", "click Restart");
        // At one frame during the restart the level was unloaded while the Pause scene was still
        // loaded.
        Assert.Contains("scenes: Pause\n", output);
        Assert.Contains("announcement: ROUND 1", output);
        // The menu scene's selectors are gone, so both players show "-".
        Assert.Contains("scenes: Dojo | mode StrikeForGlory, Easy | players 2 | P1 on -, picked - | P2 on -, picked - | confirm - | stage - | level Dojo | placed Knight(Clone) at -3, Knight(Clone) at 3 |", output);
    }

    [Fact]
    public void StageSelectFromPauseLoadsTheMenusBehindTheLoadingScreen()
    {
        var output = Play(ToMatch, "press 1 Pause", "click StageSelect");
        Assert.Contains("overlay: loading", output);
        Assert.Contains("screen: StageSelectScreen | scenes: MainMenu |", output);
        Assert.Contains("screen: CharacterSelectScreen", Host.Run("press 1 UICancel"));
    }

    [Fact]
    public void CharacterSelectFromPauseGoesBackByTheMode()
    {
        // Survival on Easy, both players keep Knight, the stage is Harbour, and player 2 pauses.
        var output = Play("press 1 UISubmit", "click Survival", "click Easy", "press 1 UISubmit", "press 2 UISubmit", "press 1 UISubmit",
            "click Harbour", "press 2 Pause", "click CharacterSelect");
        Assert.Contains("screen: CharacterSelectScreen | scenes: MainMenu |", output);
        // The picks made before the match are still there.
        Assert.Contains("P1 on Knight, picked Knight thumbnail", output);
        Host.Run("press 1 UICancel");
        Host.Run("press 2 UICancel");
        // Two cancels clear both picks, then a third returns to the survival screen because the
        // mode is Survival.
        Assert.Contains("screen: SurvivalScreen", Host.Run("press 1 UICancel"));
        Assert.Contains("screen: MainMenuScreen", Host.Run("press 1 UICancel"));
    }

    [Fact]
    public void MatchEndAnnouncesTheWinner()
    {
        Play(ToMatch);
        var ui = Singleton<MatchUIManager>.Instance;
        // Index 1 is the second player, announced as PLAYER 2.
        ui.SetPlayerWin(1);
        ui.StartCoroutine(ui.MatchEnd());
        // "wait 0" still runs frames until the started coroutine is done.
        Assert.Contains("announcement: PLAYER 2 WINS !", Host.Run("wait 0"));
    }

    [Fact]
    public void TitleColourCyclesThroughTheHuesAndKeepsItsAlpha()
    {
        Host.Start();
        var title = Object.FindObjectOfType<ColorShifter>().GetComponent<Image>();
        var colours = new List<Color>();
        // 20 samples taken 0.1 s apart cover 2 s of frames, and the alpha must stay at the 0.8 set
        // by Host.
        for (int i = 0; i < 20; i++) { Host.Run("wait 0.1"); colours.Add(title.color); }
        Assert.All(colours, colour => Assert.Equal(0.8f, colour.a));
        // Red, green and blue must each be the dominant channel in at least one sample, so the hue
        // passes all three.
        Assert.Contains(colours, colour => colour.r > 0.9f && colour.g < 0.5f && colour.b < 0.5f);
        Assert.Contains(colours, colour => colour.g > 0.9f && colour.r < 0.5f && colour.b < 0.5f);
        Assert.Contains(colours, colour => colour.b > 0.9f && colour.r < 0.5f && colour.g < 0.5f);
    }

    [Fact]
    public void UtilsTellFacingAndFrontAndSnapToTheNearestDirection()
    {
        Play(ToMatch);
        var left = Engine.Objects.First(g => g.transform.position.x == -3 && g.GetComponent<MoveComponent>()).GetComponent<MoveComponent>();
        var right = Engine.Objects.First(g => g.transform.position.x == 3 && g.GetComponent<MoveComponent>()).GetComponent<MoveComponent>();
        // Both directions start at 1 (facing right), so the left character faces the right one but
        // not the other way round.
        Assert.True(Utils.IsInFrontOf(left, right.transform));
        Assert.False(Utils.IsInFrontOf(right, left.transform));
        Assert.False(Utils.AreFacing(left, right));
        right.Direction = -1;
        // They face each other only when each one's direction points at the other.
        Assert.True(Utils.AreFacing(left, right));
        left.Direction = -1;
        right.Direction = 1;
        Assert.False(Utils.AreFacing(left, right));

        var directions = new[] { Vector2.up, Vector2.right, Vector2.down, Vector2.left, new Vector2(1, -0.2f), new Vector2(-0.1f, -1) };
        // Rounding absorbs float error from the snapping. (1, -0.2) snaps to right and (-0.1, -1)
        // to down.
        var snapped = directions.Select(d => Utils.Snap(d, 4)).Select(v => new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)));
        Assert.Equal(new[] { Vector2.up, Vector2.right, Vector2.down, Vector2.left, Vector2.right, Vector2.down }, snapped);
        // (-0.9, 1) lies about 132 degrees from right, so with 8 directions it snaps to the
        // 135-degree diagonal, whose components are ±0.7071.
        var diagonal = Utils.Snap(new Vector2(-0.9f, 1), 8);
        Assert.Equal(0.7071f, diagonal.y, 3);
        Assert.Equal(-0.7071f, diagonal.x, 3);
    }

    [Fact]
    public void PersistentSingletonKeepsTheFirstAcrossLoads()
    {
        Host.Start();
        var first = PersistentSingleton<GameData>.Instance;
        var second = new GameObject("Duplicate").AddComponent<GameData>();
        // The duplicate GameData tests false, showing that the first instance kept its place and
        // the second was not kept.
        Assert.False(second);
        Play(ToMatch);
        // The first instance is still there after the match scene has loaded.
        Assert.True(PersistentSingleton<GameData>.Instance);
    }
}
