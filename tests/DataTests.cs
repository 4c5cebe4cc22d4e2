using System.IO;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class DataTests : Stage
{
    static DataSnapshot[] Scores()
    {
        // Result blocks until the read completes, and each child is one uploaded score.
        return FirebaseDatabase.DefaultInstance.GetReference("SpaceBallsWars/Highscores").GetValueAsync().Result.Children.ToArray();
    }

    [Fact]
    public void SaveLoadAndUpload()
    {
        // saveName is set before the first frame runs the component.
        GlobalData data = Add<GlobalData>("Saves");
        data.saveName = "save";
        Host.Frame();
        // No file yet: fresh data, nothing uploaded.
        Assert.Equal(0, data.data.score);
        Assert.Empty(Scores());

        // Quitting writes the file; loading reads it back.
        data.data.score = 500;
        Host.Quit();
        data.data.score = 0;
        Assert.True(data.Load());
        Assert.Equal(500, data.data.score);
        // A successful load uploads under a new key; the next upload overwrites that key.
        Until(() => data.data.scoreID.Length > 0 && Scores().Length == 1);
        string key = data.data.scoreID;
        data.data.score = 700;
        data.Save(true);
        Until(() => Scores().Any(s => s.Value.Equals(700)));
        Assert.Equal(key, Scores().Single().Key);

        Text best = Add<Text>("Best");
        best.gameObject.AddComponent<DisplayBestScore>();
        Host.Frame();
        Assert.Equal("700", best.text);

        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(data.AttemptToSaveScore());

        // A malformed file fails to load, and a new start keeps fresh data.
        File.WriteAllText(Application.persistentDataPath + "/save.ixvorio", "{ not json");
        Assert.False(data.Load());
        GlobalData again = Add<GlobalData>("Saves");
        again.saveName = "save";
        Host.Frame();
        Assert.Equal(0, again.data.score);
    }

    [Fact]
    public void LeaderboardListsScoresHighestFirst()
    {
        Round round = new Round();
        Host.Frame();
        DatabaseReference board = FirebaseDatabase.DefaultInstance.GetReference("SpaceBallsWars").Child("Highscores");
        // Two scores pushed straight to the board, plus the player's 500, give 900, 500, 300 when
        // listed highest first.
        board.Push().SetValueAsync(300);
        board.Push().SetValueAsync(900);
        GlobalData data = (GlobalData)Object.FindObjectOfType(typeof(GlobalData));
        data.data.score = 500;
        data.Save(true);
        Until(() => data.data.scoreID.Length > 0);

        // Offline the board says so and waits.
        Application.internetReachability = NetworkReachability.NotReachable;
        round.presenter.leaderboard.SetActive(true);
        Host.Run(0.5f);
        Text status = round.board.netStatusDisplay.GetComponent<Text>();
        Assert.Equal("No internet", status.text);
        // Transform enumerates its children, so an empty board means no rows were made.
        Assert.Empty(round.board.transform);

        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Host.Frame();
        Assert.Equal("Loading", status.text);
        Until(() => !status.gameObject.activeSelf);
        Text[] rows = round.board.transform.Cast<Transform>().Select(t => t.GetComponent<Text>()).ToArray();
        Assert.Equal(new[] { "1. ", "900", "2. ", "500", "3. ", "300" }, rows.Select(r => r.text));
        // Rows alternate rank and score, and only the pair for the player's own 500, the second,
        // carries markColor.
        Assert.Equal(new[] { false, false, true, true, false, false }, rows.Select(r => r.color.Equals(round.board.markColor)));
    }
}
