/*
 * Plays the built game as a separate process and checks the status lines it prints. Each test
 * starts from a fresh PlayerPrefs folder unless it reuses one to see what the next launch keeps.
 * In the Status results, index 0 is the launch and index i follows the i-th command, while Lines
 * also holds messages and ad lines.
 */
using System.Linq;
using Xunit;
using static PlayRun;

/// <summary>The jobs as a player runs them: the built example and its typed commands.</summary>
public class JobTests
{
    [Fact]
    public void LaunchShowsTheLobbyCoverOverTheFirstLevelsTower()
    {
        var start = Status(NewPrefs())[0];
        // At launch the game shows level 1 with 2 next, best 0, the cover on, no progress and all
        // 10 floors.
        Assert.Equal(("1", "2", "最佳:0", "on", "0.00", "10"), (start["level"], start["next"], start["best"], start["cover"], start["progress"], start["floors"]));
    }

    [Fact]
    public void TapHidesTheCoverAndTheBallFallsFasterUpToItsTopSpeed()
    {
        var s = Status(NewPrefs(), "tap", "run 1", "run 1", "run 1", "run 1", "run 1");
        Assert.Equal("off", s[1]["cover"]);
        var falls = Enumerable.Range(1, 5).Select(i => s[i].Number("ball") - s[i + 1].Number("ball"));
        // Each frame the ball drops 0.005 further than the frame before, up to 0.11.
        Assert.Equal(new[] { 0.095, 0.1, 0.105, 0.11, 0.11 }, falls.Select(f => System.Math.Round(f, 3)));
    }

    [Fact]
    public void DragTurnsTheTowerOnlyWhileNoCoverOrPanelShows()
    {
        var s = Status(NewPrefs(), "drag 10", "tap", "drag 10", "hit danger", "drag 10");
        // Before the tap a drag does nothing; in play a drag of 10 turns the tower to -6.0; under
        // the game-over panel the tower stays there.
        Assert.Equal(new[] { "0.0", "-6.0", "-6.0" }, new[] { s[1]["turn"], s[3]["turn"], s[5]["turn"] });
    }

    [Fact]
    public void FloorsPassedBreakAndScoreTheChainTimesTheLevel()
    {
        var s = Status(NewPrefs(), "tap", "run 40")[2];
        // Two of ten floors passed give progress 0.20, and with the chain times level 1 they give
        // a score of 1 + 2 = 3.
        Assert.Equal(("8", "3", "0.20"), (s["floors"], s["score"], s["progress"]));
        Assert.True(s.Number("tower") > 10.5);
    }

    [Fact]
    public void LandingBouncesWithItsSoundAndAfterAChainOfThreeSmashesTheFloor()
    {
        var bounce = Status(NewPrefs(), "tap", "run 40", "hit safe", "run 5");
        // A safe landing plays normalcollider, breaks nothing and throws the ball back up.
        Assert.Equal(("normalcollider", "8"), (bounce[3]["sound"], bounce[3]["floors"]));
        Assert.True(bounce[4].Number("ball") > bounce[3].Number("ball"));
        var smash = Status(NewPrefs(), "tap", "run 60", "hit safe");
        // Sixty frames make a chain of three, so the landing smashes one more floor for one more
        // point.
        Assert.Equal(("7", "6"), (smash[2]["floors"], smash[3]["floors"]));
        Assert.Equal(smash[2].Number("score") + 1, smash[3].Number("score"));
    }

    [Fact]
    public void RadishBoostsThroughEightFloorsWithAGrowingMultiplier()
    {
        var s = Status(NewPrefs(), "tap", "hit accelerate", "hit safe", "hit accelerate");
        Assert.Equal("radish", s[2]["sound"]);
        Assert.Equal(("9", "1"), (s[3]["floors"], s[3]["score"]));
        Assert.Equal(s[3], s[4]);
        var boost = Status(NewPrefs(), "tap", "hit accelerate", "run 40", "run 200");
        Assert.Equal(("8", "5"), (boost[3]["floors"], boost[3]["score"]));
        // The boost keeps breaking floors as the ball falls: 8 floors and 5 points after 40
        // frames, none and 53 after 200 more.
        Assert.Equal(("0", "53"), (boost[4]["floors"], boost[4]["score"]));
    }

    [Fact]
    public void DangerLosesTheRunAndOffersAReviveUnlessChainedOrBoosted()
    {
        var s = Status(NewPrefs(), "tap", "run 40", "hit danger")[3];
        // A plain fall onto danger ends the run with the revive button shown, the best raised to 3
        // and 20% completed.
        Assert.Equal(("on", "重新开始", "on", "最佳:3", "已完成:20%"), (s["gameover"], s["tips"], s["revival"], s["best"], s["completed"]));
        var chained = Status(NewPrefs(), "tap", "run 60", "hit danger")[3];
        var boosted = Status(NewPrefs(), "tap", "hit accelerate", "hit danger")[3];
        // During a chain of three or a boost, danger breaks the floor instead and play goes on.
        Assert.Equal(("off", "6", "off", "9"), (chained["gameover"], chained["floors"], boosted["gameover"], boosted["floors"]));
    }

    [Fact]
    public void BaseWinsTheLevel()
    {
        var s = Status(NewPrefs(), "tap", "run 40", "hit bottom")[3];
        // The bottom is a win: the next-level tip shows and there is no revive.
        Assert.Equal(("on", "下一关", "off", "最佳:3"), (s["gameover"], s["tips"], s["revival"], s["best"]));
    }

    [Fact]
    public void RestartReplaysALostLevelAndMovesOnAfterAWin()
    {
        var s = Status(NewPrefs(), "tap", "run 40", "hit danger", "restart", "hit bottom", "restart");
        // After the loss, restart replays level 1 from score 0 with 10 floors; after the win,
        // restart moves to level 2.
        Assert.Equal(("1", "2", "0", "off", "10"), (s[4]["level"], s[4]["next"], s[4]["score"], s[4]["gameover"], s[4]["floors"]));
        Assert.Equal(("2", "3"), (s[6]["level"], s[6]["next"]));
    }

    [Fact]
    public void ARestartedLevelBouncesOnTheFloorNamedLikeTheOneThatBrokeLastRound()
    {
        var s = Status(NewPrefs(), "tap", "run 22", "hit danger", "restart", "run 5", "hit safe", "run 3");
        Assert.Equal("normalcollider", s[6]["sound"]);
        Assert.True(s[7].Number("ball") > s[6].Number("ball"));
    }

    [Fact]
    public void ReviveShowsTheAdAndGoesOnWithTheSameTowerAndScore()
    {
        var lines = Lines(NewPrefs(), "tap", "run 40", "hit danger", "revive", "run 1");
        Assert.StartsWith("[ad]", lines[4]);
        var s = Status(NewPrefs(), "tap", "run 40", "hit danger", "revive", "run 1", "hit danger");
        Assert.Equal(("off", "3", "8", "0.20"), (s[4]["gameover"], s[4]["score"], s[4]["floors"], s[4]["progress"]));
        Assert.True(s[5].Number("ball") < s[4].Number("ball"));
        // Score, floors and progress survive the revive and the ball falls again; after a second
        // loss no revive is offered.
        Assert.Equal("off", s[6]["revival"]);
    }

    [Fact]
    public void TheNextLaunchStartsAtTheSavedLevelWithTheSavedBest()
    {
        string prefs = NewPrefs();
        Status(prefs, "tap", "run 40", "hit bottom");
        var s = Status(prefs)[0];
        Assert.Equal(("2", "3", "最佳:3"), (s["level"], s["next"], s["best"]));
    }

    [Fact]
    public void EachFourthGameStartShowsAnAd()
    {
        var lines = Lines(NewPrefs(), "tap", "hit danger", "restart", "hit danger", "restart", "hit danger", "restart");
        // The tap and the three restarts make four starts; only the last prints an ad, at index 7,
        // before its status.
        Assert.Equal(new[] { 7 }, Enumerable.Range(0, lines.Count).Where(i => lines[i].StartsWith("[ad]")));
    }

    [Fact]
    public void AHarmlessMistakeIsToldAndChangesNothing()
    {
        var lines = Lines(NewPrefs(), "hit safe", "revive", "restart", "jump", "run x", "tap", "tap");
        Assert.Equal(new[] { "the ball is not in play", "the revive button is not shown", "the game-over panel is not shown" }, new[] { lines[1], lines[3], lines[5] });
        Assert.StartsWith("unknown command", lines[7]);
        // Each mistake prints its message and an unchanged status, so before the tap only one
        // distinct status line appears.
        Assert.Equal(1, lines.Take(11).Distinct().Count(l => l.StartsWith("level")));
        Assert.Equal("the start cover is not shown", lines[12]);
    }

    [Fact]
    public void AChainOfThreePlaysTheBoostSoundOnItsOwnSource()
    {
        Assert.Equal("accelerate", Status(NewPrefs(), "tap", "run 60")[2]["sound"]);
    }

    [Fact]
    public void WinningTheLastLevelReplaysItAtTheRestartAndTheNextLaunch()
    {
        string prefs = NewPrefs();
        var s = Status(prefs, "tap", "hit bottom", "restart", "hit bottom", "restart", "hit bottom", "restart");
        // With three levels, winning level 3 replays it and keeps next at 3, and the next launch
        // also opens level 3.
        Assert.Equal(new[] { "1", "2", "3", "3" }, new[] { s[0], s[3], s[5], s[7] }.Select(x => x["level"]));
        Assert.Equal("3", s[7]["next"]);
        Assert.Equal("3", Status(prefs)[0]["level"]);
    }
}
