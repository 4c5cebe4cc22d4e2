/*
 * Plays one scripted round of the game without a screen and prints what its UI shows. Main resets
 * the player into the Game scene, builds that scene through Round, then turns each argument into a
 * press, a hold and a release, printing the player's counters after each ball. Once the presenter
 * reports the round finished, it prints the result, waits in real time while the leaderboard's
 * status display is active, and prints the board's rows in pairs. Round has to be built after
 * Host.Reset and before the first Host.Frame.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays one round: each argument "x,y,seconds" presses at screen pixel (x, y), holds for that
/// many seconds of game time and releases. What it prints is read from the game's own Texts.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0) {
            Console.WriteLine("usage: dotnet run --project example -- x,y,seconds [x,y,seconds ...]");
            Console.WriteLine("  each argument is a ball: press at screen pixel (x, y) of " + Screen.width + "x" + Screen.height
                + ", hold for that many seconds, release");
            return 1;
        }
        // Reset kills every object in the world, so it has to come before Round builds the scene;
        // objects made earlier would be lost.
        Host.Reset("Game");
        Round round = new Round();
        // One frame with no button held runs every behaviour's Start, so the first Press reads as
        // a fresh button-down on the frame after it.
        Host.Frame();
        // Once the round is finished, any remaining arguments are skipped.
        for (int i = 0; i < args.Length && !round.presenter.isGameFinished; i++) {
            string[] ball = args[i].Split(',');
            // Invariant culture makes "0.5" parse the same under any locale; for example
            // "540,300,1.5" presses at pixel (540, 300) and then holds for 90 frames.
            Host.Press(float.Parse(ball[0], CultureInfo.InvariantCulture), float.Parse(ball[1], CultureInfo.InvariantCulture));
            Play(round, float.Parse(ball[2], CultureInfo.InvariantCulture));
            Host.Release();
            // A tenth of a second (6 frames) after the release lets the game see the button-up and
            // update its Texts before they are printed.
            Play(round, 0.1f);
            Console.WriteLine("ball " + (i + 1) + ": balls left " + round.player.ballCounter.text + ", time " + round.player.timeDisplay.text
                + ", progress " + round.player.progressMeter.text);
        }
        // This loop has no frame limit; it ends only when the presenter sets isGameFinished.
        while (!round.presenter.isGameFinished) {
            Host.Frame();
        }
        Console.WriteLine(round.presenter.text.text);
        // The board loads over the (stand-in) network, while the score is uploaded: from here on the
        // frames come at the player's pace, until the board is placed.
        for (int waited = 0; waited < 300 && round.board.netStatusDisplay.activeSelf; waited++) {
            // At most 300 passes of about 16 ms each, roughly five seconds of wall time, give the
            // thread-pool work time to complete; after that the rows are printed as they stand.
            Thread.Sleep(16);
            Host.Frame();
        }
        Console.WriteLine("Leaderboard:");
        Text rank = null;
        // The board's children alternate: a rank Text, then the Text of its entry. The first is
        // held in rank until its partner arrives; an unpaired last rank is never printed.
        foreach (Transform row in round.board.transform) {
            Text text = row.GetComponent<Text>();
            if (rank == null) {
                rank = text;
            } else {
                // A row whose colour equals markColor is the player's own entry.
                Console.WriteLine(rank.text + text.text + (text.color.Equals(round.board.markColor) ? "  (you)" : ""));
                rank = null;
            }
        }
        return 0;
    }

    /// <summary>
    /// Frames for that many seconds of game time, or until the round ends.
    /// </summary>
    static void Play(Round round, float seconds)
    {
        // The frame count is rounded from 60 frames per second: 1.5 s gives 90 frames. The loop
        // stops early if the round ends.
        for (int frames = (int)Math.Round(seconds * 60); frames > 0 && !round.presenter.isGameFinished; frames--) {
            Host.Frame();
        }
    }
}

/// <summary>
/// The round scene as the game's scene holds it, with its inspector values.
/// </summary>
public class Round
{
    public PlayerController player;
    public Presenter presenter;
    public ScrollViewLoader board;
    public AndroidResume resume;
    /// <summary>
    /// The ball template that the player instantiates; it is kept here so callers can read it.
    /// </summary>
    public GameObject ball;

    public Round()
    {
        // With orthographic size 8 and a 1920-pixel-high screen, a pixel is 16 / 1920 = 1/120
        // world unit, so the 1080 × 1920 screen covers 9 × 16 units, matching the field's edges at
        // x ±4.5 and y ±8.
        new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 8;
        GameObject field = new GameObject("Field");
        field.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-4.5f, -8), new Vector2(4.5f, -8), new Vector2(4.5f, 8), new Vector2(-4.5f, 8) };
        Bounds bounds = field.AddComponent<Bounds>();

        GameObject saved = new GameObject("GlobalData");
        saved.AddComponent<GlobalData>().saveName = "save";
        saved.AddComponent<KeepPersistant>().uniqueId = "GlobalData";

        // Prefabs are outside the world, so they are never updated; only their instances take part
        // in the game.
        GameObject meteor = Host.Prefab("Meteor");
        meteor.layer = LayerMask.NameToLayer("Enemy");
        meteor.AddComponent<CircleCollider2D>();
        meteor.AddComponent<Rigidbody2D>().gravityScale = 0;
        ApplyStartingVelocity velocity = meteor.AddComponent<ApplyStartingVelocity>();
        velocity.randomize = true;
        velocity.randomMagnitude = 1;
        meteor.AddComponent<ApplyStartingSpin>().spinVelocity = 90;
        RetainConstantInertia inertia = meteor.AddComponent<RetainConstantInertia>();
        inertia.magnitude = 2;
        inertia.maxOffset = 0.1f;
        SpawnFromPrefab spawner = new GameObject("Spawner").AddComponent<SpawnFromPrefab>();
        spawner.prefab = meteor;
        spawner.bounds = bounds;
        spawner.speedMultiplyPerLevel = new[] { 0.05f };
        spawner.numMeteorsPerLevel = new[] { 1, 2, 3 };

        ball = Host.Prefab("Ball");
        ball.layer = LayerMask.NameToLayer("Ball");
        ball.AddComponent<CircleCollider2D>().radius = 0.75f;
        ball.AddComponent<Rigidbody2D>().gravityScale = 0;
        ball.AddComponent<MarkAsTouchedByLayer>().byLayer = new[] { "BallLoose", "Enemy" };

        GameObject overlay = new GameObject("Presenter");
        presenter = overlay.AddComponent<Presenter>();
        overlay.AddComponent<AudioSource>();
        // 44100 samples at 44100 Hz give clips one second long.
        presenter.winEffect = AudioClip.Create("win", 44100, 1, 44100, false);
        presenter.looseEffect = AudioClip.Create("lose", 44100, 1, 44100, false);
        // Parts made inactive stay hidden, and their behaviours do not run, until something
        // activates them.
        presenter.text = Part<Text>("Text", false);
        presenter.textShadow = Part<Text>("TextShadow", false);
        presenter.retryDisplay = Part<Text>("Retries", false);
        presenter.buttonBack = Part<Button>("Back", false);
        presenter.buttonWin = Part<Button>("Next", false);
        // The label is active itself, but it is inactive in the hierarchy for as long as its Next
        // button is inactive.
        Part<Text>("NextLabel", true).transform.SetParent(presenter.buttonWin.transform);
        presenter.buttonWinRetry = Part<Button>("Replay", false);
        presenter.buttonLoose = Part<Button>("Continue", false);
        AddPlayer video = presenter.buttonLoose.gameObject.AddComponent<AddPlayer>();
        video.buttonLoose = presenter.buttonLoose.gameObject.AddComponent<Text>();
        video.goToSceneAfter = "Game";
        video.regularText = "Watch a video;to continue";
        video.noNetText = "No internet";
        video.loadingText = "Loading";

        GameObject leaderboard = new GameObject("Leaderboard");
        // The leaderboard starts inactive, so ScrollViewLoader's Start and Update wait until the
        // presenter shows it.
        leaderboard.SetActive(false);
        leaderboard.AddComponent<RectTransform>().rect = new Rect(0, 0, 800, 1200);
        board = leaderboard.AddComponent<ScrollViewLoader>();
        presenter.leaderboard = leaderboard;
        // Each row the board spawns carries a 400 × 60 RectTransform and a Text; Main reads that
        // Text from every child.
        board.scrollTextPrefab = Host.Prefab("Row");
        board.scrollTextPrefab.AddComponent<RectTransform>().rect = new Rect(0, 0, 400, 60);
        board.scrollTextPrefab.AddComponent<Text>();
        // The status object is not under the leaderboard and starts active; Main waits for the
        // board to switch it off.
        board.netStatusDisplay = Part<Text>("Status", true).gameObject;
        board.vert = Part<Scrollbar>("Scrollbar", true);
        board.can = Part<Canvas>("Canvas", true);
        board.markColor = new Color(1, 0.8f, 0, 1);
        board.noNetText = "No internet";
        board.loadingText = "Loading";

        player = new GameObject("Player").AddComponent<PlayerController>();
        player.gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("grow", 44100, 1, 44100, false);
        player.prefabBall = ball;
        player.presenter = presenter;
        player.bounds = bounds;
        player.growRate = 1;
        player.ballCounter = Part<Text>("Balls", true);
        player.timeDisplay = Part<Text>("Time", true);
        player.progressMeter = Part<Text>("Progress", true);
        player.progressMeter.text = "0%";
        ProgressMeter meter = new GameObject("ProgressBar").AddComponent<ProgressMeter>();
        meter.pi = player;
        meter.tex = new Texture2D();
        meter.fullBar = 300;
        meter.width = 20;

        resume = new GameObject("Resume").AddComponent<AndroidResume>();
        resume.presenter = presenter;
        resume.resButton = Part<Button>("ResumeButton", false).gameObject;
    }

    /// <summary>
    /// The activity is set before the component is added, so an inactive part never counts as
    /// running in the frame it was made.
    /// </summary>
    static T Part<T>(string name, bool active) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        return go.AddComponent<T>();
    }
}
