// Placeholder of the game's scene (MainScene), its prefabs and its sounds, built in code with blank
// art as the engine would load them: the objects, their components and the bound fields only.
using UnityEngine;

public static class MainScene
{
    private static readonly string[] Sounds = { "back", "gameover", "normalcollider", "radish", "victory", "break", "accelerate" };

    /// <summary>Registers the prefabs and sounds, then builds the scene; Game comes last.</summary>
    public static void Load()
    {
        foreach (string sound in Sounds)
        {
            Resources.Register("Sound/" + sound, new AudioClip(sound));
        }
        Resources.Register("Prefab/LobbyWindow", LobbyWindowPrefab());
        for (int id = 101; id <= 108; id++)
        {
            Resources.Register("Prefab/" + id, FloorPrefab(id));
        }
        GameObject radish = new GameObject("daojuluobo");
        radish.tag = Define.TAG_ACCELERATE;
        radish.AddComponent<MeshRenderer>();
        radish.AddComponent<MeshCollider>();
        Resources.Register("Prefab/daojuluobo", radish);

        GameObject camera = Child(new GameObject("UI Root"), "Camera", true);
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();

        GameObject scene = new GameObject("Scene");
        scene.AddComponent<Scene>();
        GameObject background = Child(scene, "Background", true);
        background.AddComponent<Background>().render = background.AddComponent<MeshRenderer>();
        Child(scene, "Temp", true);

        GameObject battle = new GameObject("Battle");
        GameObject ballObject = Child(battle, "Ball", true);
        ballObject.transform.localPosition = new Vector3(Define.BALL_BORN_X, Define.BALL_BORN_Y, Define.BALL_BORN_Z);
        Ball ball = ballObject.AddComponent<Ball>();
        ball.enabled = false;
        ball.trans = ballObject.transform;
        ball.animator = ballObject.AddComponent<Animator>();
        ball.rigid = ballObject.AddComponent<Rigidbody>();
        ballObject.AddComponent<CapsuleCollider>();
        ball.audioSource = ballObject.AddComponent<AudioSource>();
        ball.accelerateAudioSource = ballObject.AddComponent<AudioSource>();
        ball.fallingEffect = Child(ballObject, "FallingEffect", true);
        ball.accelerateEffect = Child(ballObject, "AccelerateEffect", false);
        ball.colliderEffect = Child(battle, "ColliderEffect", true).AddComponent<ParticleSystem>();
        ball.diedEffect = Child(battle, "DiedEffect", true).AddComponent<ParticleSystem>();
        ball.markEffect = Child(battle, "MarkEffect", true).AddComponent<ParticleSystem>();
        Child(battle, "DiedBall", true).AddComponent<Animator>();

        GameObject towerObject = Child(battle, "Tower", true);
        Tower tower = towerObject.AddComponent<Tower>();
        tower.trans = towerObject.transform;
        tower.columns = Child(towerObject, "Columns", true);
        tower.column = Child(towerObject, "Column", false);
        Child(tower.column, "Mesh", true).AddComponent<MeshRenderer>();
        tower.bottom = Child(towerObject, "Bottom", false);
        tower.bottom.tag = Define.TAG_BOTTOM;
        tower.bottom.AddComponent<MeshRenderer>();
        tower.bottom.AddComponent<MeshCollider>();

        new GameObject("Game").AddComponent<Game>().tower = towerObject;
    }

    /// <summary>Shown at first as the lobby's cover: coverBg, bestGo and moveTrigger on.</summary>
    private static GameObject LobbyWindowPrefab()
    {
        GameObject root = new GameObject("LobbyWindow");
        LobbyWindow window = root.AddComponent<LobbyWindow>();
        window.sound = root.AddComponent<AudioSource>();
        window.sound.clip = (AudioClip)Resources.Load("Sound/" + Define.BACK_SOUND);
        window.moveTrigger = Child(root, "moveTrigger", true);
        window.gameOver = Child(root, "gameOver", false);
        window.gameOverTips = Label(window.gameOver, "gameOverTips");
        window.scoreTemplate = Child(root, "scoreTemplate", false);
        ScoreTemplate template = window.scoreTemplate.AddComponent<ScoreTemplate>();
        template.scoreLabel = window.scoreTemplate.AddComponent<UILabel>();
        template.tweenAlpha = window.scoreTemplate.AddComponent<TweenAlpha>();
        template.tweenPosition = window.scoreTemplate.AddComponent<TweenPosition>();
        template.tweenScale = window.scoreTemplate.AddComponent<TweenScale>();
        window.bestGo = Child(root, "bestGo", true);
        window.bestValue = Label(root, "bestValue");
        window.completedGo = Child(root, "completedGo", false);
        window.completedValue = Label(root, "completedValue");
        window.progress = Child(root, "progress", true).AddComponent<UISprite>();
        window.currentLevel = Label(root, "currentLevel");
        window.nextLevel = Label(root, "nextLevel");
        window.revival = Child(window.gameOver, "revival", false);
        window.curentScore = Label(root, "curentScore");
        window.coverBg = Child(root, "coverBg", true);
        window.nextLevelBack = Child(root, "nextLevelBack", false);
        return root;
    }

    /// <summary>101 is all safe; the others have one to three danger pieces among six.</summary>
    private static GameObject FloorPrefab(int id)
    {
        GameObject root = new GameObject(id.ToString());
        root.AddComponent<FloorAnimator>();
        int danger = id == 101 ? 0 : 1 + id % 3;
        for (int i = 0; i < 6; i++)
        {
            GameObject piece = Child(root, "piece" + i, true);
            piece.AddComponent<Animator>();
            GameObject mesh = Child(piece, "mesh", true);
            mesh.tag = i < danger ? Define.TAG_DANGER : Define.TAG_SAFE;
            mesh.AddComponent<MeshRenderer>();
            mesh.AddComponent<MeshCollider>();
        }
        return root;
    }

    private static GameObject Child(GameObject parent, string name, bool active)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    private static UILabel Label(GameObject parent, string name)
    {
        return Child(parent, name, true).AddComponent<UILabel>();
    }
}
