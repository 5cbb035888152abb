/*
 * Drives the game's components, windows and managers inside the test process. xUnit builds
 * GameFixture once for the game collection, so every test here shares one scene and one set of
 * singletons, and tests put back what they change. Time moves only through FrameLoop.Step, with
 * deltaTime fixed at 0.02 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The placeholder scene loaded and started once: the singletons live for the whole process.</summary>
public class GameFixture
{
    public GameFixture()
    {
        // Set before anything reads PlayerPrefs, which loads its file only on first use, so the
        // whole process saves into this empty folder.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_DIR", PlayRun.NewPrefs());
        MainScene.Load();
        FrameLoop.Step();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

/// <summary>The components, windows, resources and managers, in-process on the engine stand-in.</summary>
[Collection("game")]
public class InProcessTests
{
    private static DataModel Model { get { return SingleInstance<DataModel>.Instance; } }

    private static LobbyWindow Lobby
    {
        get { return GameObject.Find("UI Root/Camera").transform.GetChild(0).GetComponent<LobbyWindow>(); }
    }

    private static void Steps(int count)
    {
        for (int i = 0; i < count; i++)
        {
            FrameLoop.Step();
        }
    }

    [Fact]
    public void AHiddenWindowShownAgainListensOnceMoreAndHideAllHidesIt()
    {
        var windows = SingleInstance<WindowsManger>.Instance;
        LobbyWindow lobby = Lobby;
        windows.Hide("LobbyWindow");
        Assert.False(lobby.gameObject.activeSelf);
        windows.Show("LobbyWindow");
        // The window is shown twice after a hide, and the cover's click handler must still be
        // attached only once.
        windows.Show("LobbyWindow");
        Assert.True(lobby.gameObject.activeSelf);
        Assert.Single(UIEventListener.Get(lobby.coverBg).onClick.GetInvocationList());
        Model.GameOver(false);
        Assert.True(lobby.gameOver.activeSelf);
        windows.HideAll();
        Assert.False(lobby.gameObject.activeSelf);
        windows.Show("LobbyWindow");
    }

    [Fact]
    public void AScoreLabelRisesFadesAndSettles()
    {
        LobbyWindow lobby = Lobby;
        Model.floorScore = 2;
        Model.levelFloor = 10;
        Model.falledFloor = 1;
        int before = lobby.transform.childCount;
        // With 1 of 10 floors fallen the bar reads 0.10, and the new label shows floor score 2 as
        // +2.
        Model.scoreDelegate();
        Transform label = lobby.transform.GetChild(before);
        Assert.Equal(("+2", 0.10f), (label.GetComponent<UILabel>().text, lobby.progress.fillAmount));
        // 52 frames, about 1.04 s, lift the label to y 660, fade it to 0 and scale it back to 1,
        // then mark it for reuse.
        Steps(52);
        Assert.Equal((660f, 0f, 1f), (label.localPosition.y, label.GetComponent<UILabel>().alpha, label.localScale.x));
        Assert.True(label.GetComponent<ScoreTemplate>().recycle);
    }

    [Fact]
    public void ResourcesAreCachedCopiedAndDestroyed()
    {
        var resources = SingleInstance<ResourceManager>.Instance;
        Assert.Null(resources.LoadObj("Cube"));
        var cube = new GameObject("Cube");
        Resources.Register("Prefab/Cube", cube);
        Assert.Same(cube, resources.LoadObj("Cube"));
        Resources.Register("Prefab/Cube", new GameObject("Other"));
        // LoadObj looks under Prefab/ and caches what it first finds, so the re-registered path
        // still yields the first cube.
        Assert.Same(cube, resources.LoadObj("Cube"));
        GameObject copy = resources.InstanceObj("Cube");
        Assert.Equal((false, "Cube(Clone)"), (ReferenceEquals(copy, cube), copy.name));
        resources.DestroyObj("Cube");
        FrameLoop.Step();
        Assert.True(cube == null);
        // The destroyed cube compares equal to null only after a frame has run, and since the
        // cache no longer holds it, the next load finds Other.
        Assert.Equal("Other", resources.LoadObj("Cube").name);
        Assert.Equal("victory", resources.LoadSound("victory").name);
    }

    [Fact]
    public void TheShippedLevelsAndModelsLoadWithTheirLayouts()
    {
        var levels = SingleInstance<LevelXml>.Instance;
        Assert.Equal(3, levels.levels.Count);
        List<SpecialLevelConfig> layout = levels.dicLevels["1"].specialLevels;
        // Level 1 has a fixed layout of 10 entries, the second being model 102 at 45 degrees;
        // level 2 has none.
        Assert.Equal((10, "102", 45f), (layout.Count, layout[1].modelId, layout[1].angle));
        Assert.Null(levels.dicLevels["2"].specialLevels);
        Assert.Equal(8, SingleInstance<ModelXml>.Instance.dicModels["1"].count);
    }

    [Fact]
    public void CircleBuildsItsWedgeMesh()
    {
        var go = new GameObject("circle");
        go.AddComponent<Circle>();
        FrameLoop.Step();
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        Assert.NotNull(go.GetComponent<MeshRenderer>());
        // The 204 indices make 68 triangles, and the first vertex of each group of four lies at
        // the listed angles from the z axis.
        Assert.Equal((36, 204), (mesh.vertices.Length, mesh.triangles.Length));
        var degrees = Enumerable.Range(0, 9).Select(i => Math.Round(Math.Atan2(mesh.vertices[i * 4].x, mesh.vertices[i * 4].z) * 180 / Math.PI, 3));
        Assert.Equal(new double[] { 10, 13, 17, 21, 25, 28, 32, 36, 40 }, degrees);
    }

    [Fact]
    public void SelfRotationSwingsBackPastItsMaximumAndStopsOnGameOver()
    {
        var go = new GameObject("swing");
        go.AddComponent<SelfRotation>().maxRotationAngel = 1.6f;
        Model.gameover = false;
        var angles = new List<double>();
        for (int i = 0; i < 6; i++)
        {
            if (i == 5)
            {
                Model.gameover = true;
            }
            FrameLoop.Step();
            angles.Add(Math.Round(go.transform.localEulerAngles.y, 3));
        }
        Model.gameover = false;
        // The swing moves 0.8 degrees a frame: up to the 1.6 maximum, back to 0, out again, then
        // held at 0.8 once gameover is set.
        Assert.Equal(new[] { 0.8, 1.6, 0.8, 0, 0.8, 0.8 }, angles);
    }

    [Fact]
    public void DestroySelfGoesAfterItsLife()
    {
        var go = new GameObject("temp");
        go.AddComponent<DestroySelf>().life = 0.1f;
        // Five frames reach the 0.1 s life and the object still exists; by the eighth frame it is
        // gone.
        Steps(5);
        Assert.True(go != null);
        Steps(3);
        Assert.True(go == null);
    }

    [Fact]
    public void SetLevelIdBuildsThatLevelsTower()
    {
        Model.SetLevelId("2");
        // Level 2 is random, so only the range and the match with levelFloor are fixed.
        Assert.InRange(Model.ruler.Count, 12, 14);
        Assert.Equal(Model.levelFloor, Model.ruler.Count);
        Model.SetLevelId("1");
        Assert.Equal(10, Model.ruler.Count);
    }

    [Fact]
    public void AnAdShowsAtTheFourthCallAndANotReadyAdKeepsTheCount()
    {
        var ads = SingleInstance<AdManager>.Instance;
        ads.waittingCount = 0;
        ads.ShowAd();
        ads.ShowAd();
        ads.ShowAd();
        // Three calls only count. The fourth shows the ad and zeroes the count, leaving AdIsReady
        // false. From 3 with no ad ready, a call counts to 4 and the ad is ready again.
        Assert.Equal((3, true), (ads.waittingCount, ads.AdIsReady()));
        ads.ShowAd();
        Assert.Equal((0, false), (ads.waittingCount, ads.AdIsReady()));
        ads.waittingCount = 3;
        ads.ShowAd();
        Assert.Equal((4, true), (ads.waittingCount, ads.AdIsReady()));
        ads.ShowAd();
        Assert.Equal((0, false), (ads.waittingCount, ads.AdIsReady()));
    }

    [Fact]
    public void TheStoreSavesTheLevelThenTheBestAndLoadsThemInThatOrder()
    {
        var store = SingleInstance<LocalStoreManager>.Instance;
        int level = Model.currentLevel;
        int best = Model.bestScore;
        Model.currentLevel = 3;
        Model.bestScore = 42;
        store.Save();
        // The level goes under save_key_0 and the best score under save_key_1; the old values are
        // saved back at the end.
        Assert.Equal((3, 42), (PlayerPrefs.GetInt("save_key_0"), PlayerPrefs.GetInt("save_key_1")));
        Model.currentLevel = 0;
        Model.bestScore = 0;
        store.Load();
        Assert.Equal((3, 42), (Model.currentLevel, Model.bestScore));
        Model.currentLevel = level;
        Model.bestScore = best;
        store.Save();
    }

    [Fact]
    public void ResetKeepsTheScoreOnlyAfterAWin()
    {
        Model.sumScore = 5;
        Model.revival = 0;
        Model.win = true;
        Model.Reset();
        // After a win Reset keeps the score and sets revival to 1; after a loss it clears the
        // score.
        Assert.Equal((5, 1), (Model.sumScore, Model.revival));
        Model.win = false;
        Model.Reset();
        Assert.Equal(0, Model.sumScore);
    }
}
