/*
 * Holds shared game state and five color themes, and relays game events to listeners through
 * public delegate fields. The forwarding methods pass their arguments to the matching delegate
 * only when one is assigned. StartGame advances the ad check, clears per-run state via Reset and
 * looks up the level config. RevivalGame clears a narrower set of fields, so score totals and the
 * revival count survive. GameOver records the result that the next Reset reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataModel : SingleInstance<DataModel>, Life
{
    /// <summary>
    /// Listener slots filled by other code; the methods here call a slot only when it is non-null.
    /// </summary>
    public DataModel.StartGameDelegate startGameDelegate;
    public DataModel.RevivalGameDelegate revivalGameDelegate;
    public DataModel.GameOverDelegate gameOverDelegate;
    public DataModel.RotateDelegate rotateDelegate;
    public DataModel.CreateLevelDelegate createLevelDelegate;
    public DataModel.BallFallingDelegate ballFallingDelegate;
    public DataModel.FloorFallinngDelegate floorFallinngDelegate;
    public DataModel.BreakdownDelegate breakdownDelegate;
    public DataModel.ScoreDelegate scoreDelegate;
    public DataModel.AccBuffDisappearDelegate accBuffDisappearDelegate;
    public DataModel.AfterScoreAniDelegate afterScoreAniDelegate;


    public int currentLevel = 1;
    /// <summary>
    /// Parallel theme lists: entry i of all five forms one theme, so an index valid for one must be
    /// valid for all. Init adds five themes, indexes 0 to 4.
    /// </summary>
    public List<Color> safeColors = new List<Color>();
    public List<Color> dangerColors = new List<Color>();
    public List<Color> towerColors = new List<Color>();
    public List<Color> backStartColors = new List<Color>();
    public List<Color> backEndColors = new List<Color>();

    public float ballY = 0;
    public int colorIndex = 0;
    public int colliderCount = 0;
    public int breakCount = 0;
    public int currentBoxcollider = 0;
    public bool gameover = false;
    public int accelerateFloor = 0;
    public LinkedList<float> ruler = new LinkedList<float>();
    public bool haveAccelerateBuff;
    public int floorScore;
    public int sumScore;
    public float progress;
    public int bestScore;
    public int falledFloor;
    public LevelConfig levelConfig;
    public int levelFloor;
    public string breakFloorName = string.Empty;
    public bool win;
    public int accelerateNotCollider;
    public int floorIndex;
    /// <summary>
    /// 复活次数，每关一次
    /// </summary>
    public int revival = 1;

    public void Init()
    {
        // Each group of five lines appends one theme to every list, keeping the lists the same
        // length.
        safeColors.Add(Helper.ColorToOne(157, 216, 89));
        dangerColors.Add(Helper.ColorToOne(218, 123, 46));
        towerColors.Add(Helper.ColorToOne(106, 198, 178));
        backStartColors.Add(Helper.ColorToOne(115, 212, 208));
        backEndColors.Add(Helper.ColorToOne(130, 155, 206));

        safeColors.Add(Helper.ColorToOne(154, 186, 46));
        dangerColors.Add(Helper.ColorToOne(249, 195, 27));
        towerColors.Add(Helper.ColorToOne(131, 194, 165));
        backStartColors.Add(Helper.ColorToOne(158, 208, 157));
        backEndColors.Add(Helper.ColorToOne(62, 106, 113));

        safeColors.Add(Helper.ColorToOne(229, 214, 40));
        dangerColors.Add(Helper.ColorToOne(218, 108, 52));
        towerColors.Add(Helper.ColorToOne(124, 198, 141));
        backStartColors.Add(Helper.ColorToOne(106, 221, 165));
        backEndColors.Add(Helper.ColorToOne(128, 196, 214));

        safeColors.Add(Helper.ColorToOne(186, 115, 78));
        dangerColors.Add(Helper.ColorToOne(235, 95, 63));
        towerColors.Add(Helper.ColorToOne(109, 99, 97));
        backStartColors.Add(Helper.ColorToOne(179, 197, 125));
        backEndColors.Add(Helper.ColorToOne(107, 171, 143));

        safeColors.Add(Helper.ColorToOne(128, 53, 103));
        dangerColors.Add(Helper.ColorToOne(223, 87, 117));
        towerColors.Add(Helper.ColorToOne(234, 153, 134));
        backStartColors.Add(Helper.ColorToOne(191, 154, 217));
        backEndColors.Add(Helper.ColorToOne(176, 100, 84));

        // Reset runs after the themes are added; win is still false here, so sumScore starts at 0.
        this.Reset();
    }

    public void Reset()
    {
        this.gameover = false;
        this.ballY = 0;
        this.colliderCount = 0;
        this.breakCount = 0;
        this.currentBoxcollider = 0;
        this.haveAccelerateBuff = false;
        this.accelerateFloor = 0;
        this.revival = 1;
        this.floorScore = 0;
        this.breakFloorName = string.Empty;
        // A won game keeps sumScore so the total carries into the next level, and a lost one
        // clears it; GameOver must set win before this runs.
        if (!win)
        {
            this.sumScore = 0;
        }
        this.falledFloor = 0;
        this.levelFloor = 0;
    }

    public void Tick(float interval)
    {

    }

    public void SetRotation(float rotate)
    {
        if (this.rotateDelegate != null)
        {
            this.rotateDelegate(rotate);
        }
    }

    public void SetLevelId(string levelId)
    {
        if (string.IsNullOrEmpty(levelId))
        {
            return;
        }

        if (this.createLevelDelegate != null)
        {
            this.createLevelDelegate(levelId);
        }
    }

    public void SetBallTrans(float transY, Vector3 distance, bool breakFloor)
    {
        if (this.ballFallingDelegate != null)
        {
            this.ballFallingDelegate(transY, distance, breakFloor);
        }
    }

    public void StartGame(string levelId)
    {
        // The ad counter advances on every game start, before state is reset.
        SingleInstance<AdManager>.Instance.ShowAd();
        this.Reset();
        // Dictionary indexer: an unknown levelId throws KeyNotFoundException before any listener
        // is told.
        this.levelConfig = SingleInstance<LevelXml>.Instance.dicLevels[levelId];
        if (startGameDelegate != null)
        {
            startGameDelegate(levelId);
        }
    }

    public void RevivalGame(string levelId)
    {
        // Clears per-attempt fields like Reset but keeps revival, sumScore, falledFloor,
        // levelFloor, breakFloorName and win, so a revived run continues its totals.
        this.gameover = false;
        this.ballY = 0;
        this.colliderCount = 0;
        this.breakCount = 0;
        this.currentBoxcollider = 0;
        this.haveAccelerateBuff = false;
        this.accelerateFloor = 0;
        this.floorScore = 0;
        this.levelConfig = SingleInstance<LevelXml>.Instance.dicLevels[levelId];

        if (this.revivalGameDelegate != null)
        {
            revivalGameDelegate(levelId);
        }
    }

    public void GameOver(bool status)
    {
        // win is stored before listeners run, so handlers and the later Reset see the outcome.
        this.win = status;
        this.gameover = true;
        if (this.gameOverDelegate != null)
        {
            this.gameOverDelegate(status);
        }
    }

    public delegate void RotateDelegate(float rotate);

    public delegate void CreateLevelDelegate(string levelId);

    public delegate void StartGameDelegate(string levelId);

    public delegate void RevivalGameDelegate(string levelId);

    public delegate void GameOverDelegate(bool win);

    public delegate void BallFallingDelegate(float objectY, Vector3 distance, bool breakFloor);

    public delegate void FloorFallinngDelegate();

    public delegate void BreakdownDelegate();

    public delegate void ScoreDelegate();

    public delegate void AccBuffDisappearDelegate();

    public delegate void AfterScoreAniDelegate();
}
