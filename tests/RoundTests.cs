/*
 * Plays whole rounds by pressing at screen coordinates. Holding grows a new Ball clone, and the
 * tests read the player's counter, progress and clock texts and the presenter's messages. The
 * constructor builds a Round after Stage's reset and runs one frame, so each test starts with a
 * player, a presenter and the level's meteor. Hold returns the newest ball, and Release lifts the
 * touch and lets 0.1 s pass so the ball settles. Round-end checks cover PlayerPrefs, the
 * GlobalData score and the save file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RoundTests : Stage
{
    Round round;
    PlayerController player;

    public RoundTests()
    {
        round = new Round();
        player = round.player;
        Host.Frame();
    }

    GameObject Hold(float x, float y, float seconds)
    {
        Host.Press(x, y);
        Host.Run(seconds);
        // Earlier balls remain in the world, so Last picks the one just created.
        return Host.world.Last(go => go.name == "Ball(Clone)");
    }

    static void Release()
    {
        Host.Release();
        Host.Run(0.1f);
    }

    [Fact]
    public void PlayARound()
    {
        GameObject first = Hold(540, 960, 1);
        // Held for 1 s, the ball reaches an x-scale of about 2 (to one decimal place), and the
        // counter already dropped from 10 to 9 before release.
        Assert.Equal(2, first.transform.localScale.x, 1);
        Assert.Equal("9 / 10", player.ballCounter.text);
        Release();
        Assert.Equal("BallLoose", LayerMask.LayerToName(first.layer));
        Assert.Equal("9%", player.progressMeter.text);
        Assert.Matches(@"^2:5\d$", player.timeDisplay.text);
        // The drawn bar loses 6 per percent covered from 300. At about 9%, that is near 246.
        Assert.Equal(300 - 6 * player.CurrentAreaProcent, GUI.drawn.Single().rect.width, 3);

        // Touching a loose ball releases the growing one at once, still held.
        GameObject second = Hold(540, 1500, 0.5f);
        // Collide simulates contact with the loose first ball.
        Host.Collide(second, first);
        Host.Run(0.1f);
        Assert.Equal("BallLoose", LayerMask.LayerToName(second.layer));
        Release();

        // Touching an enemy destroys the ball: it adds no area but counts.
        float covered = player.CurrentAreaProcent;
        GameObject third = Hold(300, 500, 0.5f);
        Host.Collide(third, Host.world.First(go => go.name == "Meteor(Clone)"));
        Host.Run(0.1f);
        // Destroyed objects compare equal to null through Unity's overloaded ==.
        Assert.True(third == null);
        Release();
        Assert.Equal(covered, player.CurrentAreaProcent);
        // Three balls have been used: 10 - 3 = 7, including the destroyed one.
        Assert.Equal("7 / 10", player.ballCounter.text);

        while (!round.presenter.isGameFinished) {
            Hold(540, 960, 3.5f);
            Release();
        }
        string[] clock = player.timeDisplay.text.Split(':');
        int ballsLeft = int.Parse(player.ballCounter.text.Split(' ')[0]);
        // The score is the seconds left plus 25 per ball left, doubled. For example, 1:30 with 4
        // balls gives (90 + 100) * 2 = 380.
        int score = (int.Parse(clock[0]) * 60 + int.Parse(clock[1]) + ballsLeft * 25) * 2;
        Assert.Equal("You win\nscore: " + score, round.presenter.text.text);
        Assert.Equal("finish", player.progressMeter.text);
        // Winning from level 0 stores Level 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        GlobalData data = (GlobalData)Object.FindObjectOfType(typeof(GlobalData));
        Assert.Equal(score, data.data.score);
        Assert.Contains("\"score\":" + score, File.ReadAllText(Application.persistentDataPath + "/save.ixvorio"));
        // scoreID is filled in later, so Until polls frames for up to 500 rounds with 5 ms sleeps.
        Until(() => data.data.scoreID.Length > 0);
    }

    [Fact]
    public void TargetRisesWithLevelAndTheRoundIsLostOnBallsOrTime()
    {
        // With one ball that does not reach the target, the round is lost and time stops.
        player.maxBalls = 1;
        Hold(540, 960, 1);
        Release();
        Assert.Equal("You lost\n", round.presenter.text.text);
        Assert.Equal(0, Time.timeScale);

        Host.Reset();
        PlayerPrefs.SetInt("Level", 23);
        round = new Round();
        // The limit is set before the first frame so the clock uses it. Running 2.5 s passes it
        // and shows 0:00.
        round.player.timeLimit = 2;
        Host.Frame();
        // At Level 23 the target is 60 percent.
        Assert.Equal(60, round.player.winningPercentage);
        Host.Run(2.5f);
        Assert.Equal("0:00", round.player.timeDisplay.text);
        Assert.True(round.presenter.isGameFinished);
    }

    [Fact]
    public void MeteorsForTheLevel()
    {
        // The first run stores Level 0 and spawns one meteor at base speed, inside the field.
        Host.Frame();
        Assert.True(PlayerPrefs.HasKey("Level"));
        GameObject meteor = Host.world.Single(go => go.name == "Meteor(Clone)");
        RetainConstantInertia inertia = meteor.GetComponent<RetainConstantInertia>();
        Assert.Equal(2, inertia.magnitude);
        Assert.InRange(meteor.transform.position.x, -4.5f, 4.5f);
        Assert.InRange(meteor.transform.position.y, -8, 8);
        Assert.Equal(90, meteor.GetComponent<Rigidbody2D>().angularVelocity);

        // A bounce that slowed it down restores its speed.
        inertia.maxOffset = 0;
        meteor.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -0.1f);
        Host.Separate(meteor, GameObject.Find("Field"));
        // The downward direction is kept and the speed is brought back to the magnitude of 2.
        Assert.Equal(-2, meteor.GetComponent<Rigidbody2D>().velocity.y, 4);

        // A random starting velocity alone keeps its speed, whatever the direction.
        ApplyStartingVelocity thrown = Add<Rigidbody2D>().gameObject.AddComponent<ApplyStartingVelocity>();
        thrown.randomize = true;
        thrown.randomMagnitude = 3;
        Host.Frame();
        Vector2 velocity = thrown.GetComponent<Rigidbody2D>().velocity;
        // The length of the random velocity is 3 to four decimal places, whatever its angle.
        Assert.Equal(3, Math.Sqrt(velocity.x * velocity.x + velocity.y * velocity.y), 4);

        // Counts wrap past the array's end and speed compounds per level, up to stopIncreasingSpeedAt;
        // a count of zero still spawns one.
        float[] faster = Spawn(4, 1, 2, 3);
        Assert.Equal(2, faster.Length);
        Assert.All(faster, m => Assert.Equal(2 * Math.Pow(1.05, 4), m, 4));
        // Level 30 is capped at 5 levels, so the speed is 2 * 1.05^5, about 2.553, and the count 0
        // still yields one meteor.
        float[] capped = Spawn(30, 0);
        Assert.Equal(2 * Math.Pow(1.05, 5), Assert.Single(capped), 4);
    }

    /// <summary>
    /// Level is stored before the Round is built, and the spawner's fields are overridden before
    /// the frame that spawns the meteors.
    /// </summary>
    static float[] Spawn(int level, params int[] counts)
    {
        Host.Reset();
        PlayerPrefs.SetInt("Level", level);
        new Round();
        SpawnFromPrefab spawner = (SpawnFromPrefab)Object.FindObjectOfType(typeof(SpawnFromPrefab));
        spawner.numMeteorsPerLevel = counts;
        spawner.stopIncreasingSpeedAt = 5;
        Host.Frame();
        return Host.world.Where(go => go.name == "Meteor(Clone)").Select(go => go.GetComponent<RetainConstantInertia>().magnitude).ToArray();
    }

    [Fact]
    public void EndOfRound()
    {
        Presenter presenter = round.presenter;
        // Back in the app mid-round, time stays frozen until resume.
        Host.Pause(true);
        Host.Pause(false);
        // Coming back mid-round leaves time at 0 and shows the resume button, and resume() sets it
        // to 1 and hides the button.
        Assert.Equal(0, Time.timeScale);
        Assert.True(round.resume.resButton.activeSelf);
        round.resume.resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(round.resume.resButton.activeSelf);

        // Each loss takes one retry, the last one too; when they are used up the continue button hides.
        foreach (string left in new[] { "2x ", "1x ", "0x " }) {
            presenter.Loose("");
            Host.Frame();
            // The retry text counts 2x, 1x, 0x over the three losses, and the continue button
            // stays shown even at 0x.
            Assert.Equal(left, presenter.retryDisplay.text);
            Assert.True(presenter.buttonLoose.gameObject.activeSelf);
        }
        Assert.Equal("You lost\n", presenter.text.text);
        Assert.True(presenter.leaderboard.activeSelf && presenter.buttonBack.gameObject.activeSelf);
        Assert.Same(presenter.looseEffect, presenter.GetComponent<AudioSource>().clip);
        presenter.Loose("");
        Host.Frame();
        // A fourth loss, with no retries left, hides the continue button.
        Assert.False(presenter.buttonLoose.gameObject.activeSelf);

        // A win resets the budget and offers the next level.
        PlayerPrefs.SetInt("Level", 3);
        presenter.Win("120");
        Assert.Equal("You win\nscore: 120", presenter.textShadow.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Retries"));
        // With Level stored as 3 before Win, the button label names level 5, and Retries is reset
        // to 0.
        Assert.Equal("Continue to level 5", presenter.buttonWin.GetComponentInChildren<Text>().text);
        Assert.True(presenter.GetComponent<AudioSource>().isPlaying);
        Assert.Same(presenter.winEffect, presenter.GetComponent<AudioSource>().clip);

        // After the round ended, coming back leaves the resume button hidden.
        Host.Pause(false);
        // The round is over, so coming back no longer shows the resume button.
        Assert.False(round.resume.resButton.activeSelf);
    }
}
