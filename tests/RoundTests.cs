using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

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
        Assert.Equal(2, first.transform.localScale.x, 1);
        Assert.Equal("9 / 10", player.ballCounter.text);
        Release();
        Assert.Equal("BallLoose", LayerMask.LayerToName(first.layer));
        Assert.Equal("9%", player.progressMeter.text);
        Assert.Matches(@"^2:5\d$", player.timeDisplay.text);
        Assert.Equal(300 - 6 * player.CurrentAreaProcent, GUI.drawn.Single().rect.width, 3);

        // Touching a loose ball releases the growing one at once, still held.
        GameObject second = Hold(540, 1500, 0.5f);
        Host.Collide(second, first);
        Host.Run(0.1f);
        Assert.Equal("BallLoose", LayerMask.LayerToName(second.layer));
        Release();

        // Touching an enemy destroys the ball: it adds no area but counts.
        float covered = player.CurrentAreaProcent;
        GameObject third = Hold(300, 500, 0.5f);
        Host.Collide(third, Host.world.First(go => go.name == "Meteor(Clone)"));
        Host.Run(0.1f);
        Assert.True(third == null);
        Release();
        Assert.Equal(covered, player.CurrentAreaProcent);
        Assert.Equal("7 / 10", player.ballCounter.text);

        while (!round.presenter.isGameFinished) {
            Hold(540, 960, 3.5f);
            Release();
        }
        string[] clock = player.timeDisplay.text.Split(':');
        int ballsLeft = int.Parse(player.ballCounter.text.Split(' ')[0]);
        int score = (int.Parse(clock[0]) * 60 + int.Parse(clock[1]) + ballsLeft * 25) * 2;
        Assert.Equal("You win\nscore: " + score, round.presenter.text.text);
        Assert.Equal("finish", player.progressMeter.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        GlobalData data = (GlobalData)Object.FindObjectOfType(typeof(GlobalData));
        Assert.Equal(score, data.data.score);
        Assert.Contains("\"score\":" + score, File.ReadAllText(Application.persistentDataPath + "/save.ixvorio"));
        Until(() => data.data.scoreID.Length > 0);
    }

    [Fact]
    public void TargetRisesWithLevelAndTheRoundIsLostOnBallsOrTime()
    {
        player.maxBalls = 1;
        Hold(540, 960, 1);
        Release();
        Assert.Equal("You lost\n", round.presenter.text.text);
        Assert.Equal(0, Time.timeScale);

        Host.Reset();
        PlayerPrefs.SetInt("Level", 23);
        round = new Round();
        round.player.timeLimit = 2;
        Host.Frame();
        Assert.Equal(60, round.player.winningPercentage);
        Host.Run(2.5f);
        Assert.Equal("0:00", round.player.timeDisplay.text);
        Assert.True(round.presenter.isGameFinished);
    }
}
