// The player's part: loads the placeholder MainScene, runs the frames so that Game.Start shows the
// lobby, then takes typed commands, one a line, and prints a status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Set once in Main after the first frame step, then read by the commands and the status line.
    /// </summary>
    private static LobbyWindow lobby;
    private static Ball ball;
    private static Transform tower;

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        MainScene.Load();
        // This step runs Start on the built behaviours, and the lobby hangs under the camera only
        // after it, so the lookups below must follow it.
        FrameLoop.Step();
        // Find returns active objects only; the Ball object is active even while its Ball
        // component is disabled, so this lookup succeeds before play starts.
        ball = GameObject.Find("Battle/Ball").GetComponent<Ball>();
        tower = GameObject.Find("Battle/Tower").transform;
        // The lobby is taken as the camera's first child; with no child yet, GetChild fails with
        // an out-of-range index.
        lobby = GameObject.Find("UI Root/Camera").transform.GetChild(0).GetComponent<LobbyWindow>();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces are dropped, so "  run   5" gives run and 5; a blank line gives no
            // words and prints nothing, not even a status.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            string mistake = Run(words);
            // Commands that do not step (tap, hit, restart, revive, and every mistake) still get
            // their destroys carried out here before the status is read; after a stepping command
            // the list is already empty.
            FrameLoop.EndFrame();
            if (mistake != null)
            {
                Console.WriteLine(mistake);
            }
            Console.WriteLine(Status());
        }
    }

    /// <summary>Carries out one command; a harmless mistake changes nothing and is returned.</summary>
    private static string Run(string[] words)
    {
        int number;
        // A number counts only with exactly two words: "run" or "run 5 6" parse the empty string
        // and fail, leaving number at 0.
        bool hasNumber = int.TryParse(words.Length == 2 ? words[1] : string.Empty, out number);
        switch (words[0])
        {
            case "tap":
                // The cover's own flag is checked, not its place in the hierarchy.
                if (!lobby.coverBg.activeSelf)
                {
                    return "the start cover is not shown";
                }
                // Any handler bound to the cover runs first, then the start handler is called
                // directly; Get adds an empty listener when none exists, hence the
                // null-conditional call.
                UIEventListener.Get(lobby.coverBg).onClick?.Invoke(lobby.coverBg);
                lobby.OnClickStartGame();
                return null;
            case "drag":
                if (!hasNumber)
                {
                    return "usage: drag DX";
                }
                // Both events reach OnGUI in the same step, down before drag; "drag -30" drags
                // from x 200 to x 170 at y 400.
                FrameLoop.QueueMouse(EventType.MouseDown, new Vector2(200, 400));
                FrameLoop.QueueMouse(EventType.MouseDrag, new Vector2(200 + number, 400));
                FrameLoop.Step();
                return null;
            case "run":
                // "run 0" is accepted: no step runs, but the frame still ends and a status prints.
                if (!hasNumber || number < 0)
                {
                    return "usage: run N";
                }
                for (int i = 0; i < number; i++)
                {
                    FrameLoop.Step();
                }
                return null;
            case "hit":
                return words.Length == 2 ? Hit(words[1]) : "usage: hit safe|danger|bottom|accelerate";
            case "restart":
                if (!lobby.gameOver.activeSelf)
                {
                    return "the game-over panel is not shown";
                }
                lobby.OnRestart();
                return null;
            case "revive":
                // The button lies under the game-over panel, so it counts as shown only while that
                // panel is on as well.
                if (!lobby.revival.activeInHierarchy)
                {
                    return "the revive button is not shown";
                }
                lobby.OnClickRevival();
                return null;
            default:
                return "unknown command: " + words[0] + " (tap, drag DX, run N, hit TAG, restart, revive, quit)";
        }
    }

    /// <summary>The ball touches the nearest enabled collider with the tag, the highest first.</summary>
    private static string Hit(string tag)
    {
        // The word must equal one of the four Define tags exactly; anything else changes nothing.
        if (tag != Define.TAG_SAFE && tag != Define.TAG_DANGER && tag != Define.TAG_BOTTOM && tag != Define.TAG_ACCELERATE)
        {
            return "usage: hit safe|danger|bottom|accelerate";
        }
        // The Ball component starts disabled in the scene, so hits fail until play has begun.
        if (!ball.enabled || !ball.GetComponent<CapsuleCollider>().enabled)
        {
            return "the ball is not in play";
        }
        // Picks the highest by world y; OrderByDescending keeps list order among equal heights,
        // and an empty list gives null.
        Collider target = FrameLoop.Colliders(tag).OrderByDescending(c => c.transform.position.y).FirstOrDefault();
        if (target == null)
        {
            return "nothing tagged " + tag;
        }
        // No frame runs here; what OnCollisionEnter destroys is removed when Main ends the frame.
        FrameLoop.Contact(ball.gameObject, target);
        return null;
    }

    private static string Status()
    {
        // Takes the ball's source that played most recently; Last throws if the ball has no
        // AudioSource, and the scene gives it two. When neither has played, playOrder is 0 and the
        // sound field shows -.
        AudioSource last = ball.gameObject.GetComponents<AudioSource>().OrderBy(s => s.playOrder).Last();
        // The invariant culture keeps a dot as the decimal mark, so a fill of 0.5 prints 0.50
        // whatever the system locale.
        return string.Format(CultureInfo.InvariantCulture,
            "level {0} next {1} score {2} best {3} completed {4} tips {5} progress {6:F2} cover {7} gameover {8} revival {9} ball {10:F3} tower {11:F3} turn {12:F1} floors {13} sound {14}",
            Text(lobby.currentLevel), Text(lobby.nextLevel), Text(lobby.curentScore), Text(lobby.bestValue),
            Text(lobby.completedValue), Text(lobby.gameOverTips), lobby.progress.fillAmount, OnOff(lobby.coverBg),
            OnOff(lobby.gameOver), OnOff(lobby.revival), ball.transform.localPosition.y, tower.localPosition.y,
            tower.localEulerAngles.y, SingleInstance<DataModel>.Instance.ruler.Count,
            last.playOrder > 0 && last.clip != null ? last.clip.name : "-");
    }

    private static string Text(UILabel label)
    {
        // An empty or null label shows as -.
        return string.IsNullOrEmpty(label.text) ? "-" : label.text;
    }

    private static string OnOff(GameObject go)
    {
        // Judged through the parents, so a child of a hidden panel reads off.
        return go.activeInHierarchy ? "on" : "off";
    }
}
