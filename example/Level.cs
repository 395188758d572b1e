/*
 * Builds the example level from objects made in code and keeps handles to the ones that the
 * example and the tests drive: the player, the camera's music, the ads, the level controller, the
 * checkpoints and the touch obstacles. Launch gives Host a builder that makes a fresh Level on
 * every scene load, whatever index is asked for, and Build points current at that new Level. Play
 * advances time in 60 Hz frames, and Touch stands in for the physics contact that would reach a
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example's level, built in code as its scene would hold it, with what the host needs to play
/// it: frames, touches. The tests play this same level.
/// </summary>
public class Level
{
    // The level that is loaded now; a reload builds a new one.
    public static Level current;

    public GameObject player, ground;
    public BoxCollider2D playerCollider;
    public PlayerController playerController;
    public AdManager ads;
    public AudioSource music;
    public LevelController levelController;
    public GameObject[] checkpoints;
    public Bounce bounce;
    public JumpOnTouch jumpOnTouch;
    public FallOnTouch fallOnTouch;
    public FallThroughPlatform fallThroughPlatform;
    public BecomeChild becomeChild;

    // Launches the game with this level as scene 0 and passes its first frame.
    public static Level Launch()
    {
        // Host keeps this builder and calls it now for scene 0, and again on each later
        // SceneManager.LoadScene; the index is dropped, so every scene is this same level.
        Host.Launch(index => Build());
        // Nothing has awoken or started yet: this first frame runs Awake, then Start, then Update
        // on every active behaviour, so the returned level has already been through its start.
        Host.Frame();
        return current;
    }

    /// <summary>
    /// Runs whole frames of 1/60 s, with the span rounded to the nearest frame: 2 s gives 120
    /// frames, 2f/60f gives 2, and anything under 1/120 s gives none.
    /// </summary>
    public static void Play(float seconds)
    {
        for (int frame = 0; frame < (int)(seconds * 60f + 0.5f); frame++)
        {
            Host.Frame();
        }
    }

    // What physics would deliver when the player runs into the target's trigger.
    public void Touch(Component target)
    {
        // Each behaviour on the target's object that has a method by this name gets the player's
        // collider as its argument; target only picks the object, so any of its components will
        // do, its Transform included.
        target.gameObject.SendMessage("OnTriggerEnter2D", playerCollider);
    }

    /// <summary>
    /// The object joins the scene as it is constructed. Parent is set before position, so x and y
    /// are world coordinates even under a moved parent; an inactive object gets no Awake, Start or
    /// Update and is not found by GameObject.Find.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, 0f);
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Starts inactive; its two Text children are looked up by name through transform.Find, so the
    /// names Completion and Death Message must stay as they are.
    /// </summary>
    static GameObject DeathCanvas(string name)
    {
        var canvas = Make(name, 0f, 0f, null, false);
        Make("Completion", 0f, 0f, canvas.transform).AddComponent<Text>();
        Make("Death Message", 0f, 0f, canvas.transform).AddComponent<Text>();
        return canvas;
    }

    static GameObject AttemptCounter(GameObject counter)
    {
        var script = counter.AddComponent<DeathCounterScript>();
        script.deathCounter = counter.AddComponent<TextMesh>();
        script.customFont = new Font();
        return counter;
    }

    static Rigidbody2D Brick(string name, float x)
    {
        var brick = Make(name, x, 0f);
        brick.AddComponent<BoxCollider2D>().enabled = false;
        var body = brick.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        return body;
    }

    static Level Build()
    {
        var level = current = new Level();
        var adsController = Make("AdsController", 0f, 0f);
        level.ads = adsController.AddComponent<AdManager>();
        // On the first frame, Awake on InGameAdsController marks this object as kept across loads;
        // in a rebuilt level the new AdsController destroys itself there, so the first one goes on
        // with its AdManager.
        adsController.AddComponent<InGameAdsController>();

        level.player = Make("Player", 0f, 0f);
        level.player.tag = "Player";
        level.player.layer = 9;
        level.player.AddComponent<Rigidbody2D>();
        level.playerCollider = level.player.AddComponent<BoxCollider2D>();
        level.playerController = level.player.AddComponent<PlayerController>();
        level.ground = Make("Ground", 0f, -1f);

        var camera = Make("Main Camera", 5f, 1f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        level.music = camera.AddComponent<AudioSource>();
        level.music.Play();
        var follow = camera.AddComponent<CameraController>();
        follow.player = level.player;
        follow.verticalSnapSpeed = 2f;

        Make("0PercentPoint", 0f, 0f);
        Make("100PercentPoint", 200f, 0f);
        AttemptCounter(Make("DeathCounter", 0f, 2f));
        var parallaxes = Make("Parallaxes", 0f, 0f).transform;

        var levelObject = Make("Level", 0f, 0f);
        var controller = level.levelController = levelObject.AddComponent<LevelController>();
        // Host.Asset takes the prefab out of the scene, so it gets no frames and Find can't see
        // it; copies made from it by Instantiate are named DeathCounter(Clone), the name the
        // example looks up.
        controller.deathCounterPrefab = Host.Asset(AttemptCounter(new GameObject("DeathCounter")));
        controller.deathCanvas = DeathCanvas("DeathCanvas");
        controller.deathCanvasAfterCheckPoint = DeathCanvas("DeathCanvasAfterCheckPoint");
        controller.settingsCanvas = Make("SettingsCanvas", 0f, 0f, null, false);
        controller.shareButton = Make("ShareButton", 0f, 0f, null, false);
        controller.retryAreaCanvas = Make("RetryAreaCanvas", 0f, 0f);
        controller.secretWall = new[] { Make("SecretWall", 70f, 0f) };
        controller.initialPositionObjectA = Make("ParallaxA", 0f, 3f, parallaxes);
        controller.initialPositionObjectB = Make("ParallaxB", 0f, 5f, parallaxes);
        controller.parallaxesA = new[] { controller.initialPositionObjectA.transform };
        controller.parallaxesB = new[] { controller.initialPositionObjectB.transform };

        var passedCanvas = Make("CheckpointPassedCanvas", 0f, 0f, null, false);
        level.checkpoints = new GameObject[2];
        for (int i = 0; i < level.checkpoints.Length; i++)
        {
            level.checkpoints[i] = Make("Checkpoint" + (i + 1), 50f * (i + 1), 0f, levelObject.transform);
            var script = level.checkpoints[i].AddComponent<CheckpointScript>();
            script.value = i + 1;
            script.checkpointPassedCanvas = passedCanvas;
        }
        controller.Checkpoint1 = new CheckpointData { checkpoint = level.checkpoints[0], timeMusic = 12f };
        controller.Checkpoint2 = new CheckpointData { checkpoint = level.checkpoints[1], timeMusic = 24f };

        // The obstacles lie ahead of the player's start at x 0: bounce at 20, jump pad at 30,
        // bridge at 40, fall-through platform at 45 and crown at 60, with the checkpoints at 50
        // and 100 and the secret wall at 70.
        level.bounce = Make("Bounce", 20f, 0f).AddComponent<Bounce>();
        level.bounce.bouncePower = 15f;
        level.jumpOnTouch = Make("JumpPad", 30f, 0f).AddComponent<JumpOnTouch>();
        level.jumpOnTouch.player = level.player;
        level.jumpOnTouch.jumpForce = 12;
        level.jumpOnTouch.gravity = 2f;
        level.fallOnTouch = Make("FallingBridge", 40f, 0f).AddComponent<FallOnTouch>();
        level.fallOnTouch.bridge = Make("Bridge", 40f, 0f);
        level.fallOnTouch.bridge.AddComponent<BoxCollider2D>();
        level.fallOnTouch.rb1 = Brick("Brick1", 39f);
        level.fallOnTouch.rb2 = Brick("Brick2", 41f);
        level.fallThroughPlatform = Make("FallThrough", 45f, 0f).AddComponent<FallThroughPlatform>();
        level.becomeChild = Make("Crown", 60f, 0f).AddComponent<BecomeChild>();
        level.becomeChild.player = level.player;
        level.becomeChild.offset = new Vector2(0f, 1f);
        return level;
    }
}
