using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AdTests : Stage
{
    /// <summary>
    /// LoadScene only records the name, and the 0.1 s of frames lets the host carry out the load
    /// and run the new scene's objects.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Run(0.1f);
    }

    [Fact]
    public void OneBannerForAllScenes()
    {
        Host.scenes["Menu"] = () => Add<AddBanner>("Banner");
        Load("Menu");
        BannerView banner = BannerView.last;
        Assert.True(banner.shown);
        // The second load builds another AddBanner, yet BannerView.last is unchanged, so no second
        // banner was made.
        Load("Menu");
        Assert.Same(banner, BannerView.last);

        // Close ends it, so the next Start makes a new one; offline its load fails and is logged.
        ((AddBanner)Object.FindObjectOfType(typeof(AddBanner))).Close();
        Assert.False(banner.shown);
        Application.internetReachability = NetworkReachability.NotReachable;
        Load("Menu");
        Assert.NotSame(banner, BannerView.last);
        Assert.False(BannerView.last.shown);
        Assert.Contains("HandleFailedToReceiveAd event received with message: Network Error", log.ToString());
        ((AddBanner)Object.FindObjectOfType(typeof(AddBanner))).Close();
    }

    /// <summary>
    /// Starts a Round, loses it one frame later, and runs one more frame before taking the
    /// AddPlayer from the lose button.
    /// </summary>
    static AddPlayer Lose()
    {
        Round round = new Round();
        Host.Frame();
        round.presenter.Loose("");
        Host.Frame();
        return round.presenter.buttonLoose.GetComponent<AddPlayer>();
    }

    static bool Continued()
    {
        // Gives -1 unless the loaded scene is named Game.
        return SceneManager.GetSceneByName("Game").buildIndex != -1;
    }

    [Fact]
    public void WatchAVideoToContinue()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        AddPlayer video = Lose();
        Text label = video.buttonLoose;
        Host.Frame();
        Assert.Equal("No internet", label.text);
        video.WatchAddToReplay();
        Host.Frame();
        Assert.False(Continued());

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Frame();
        Assert.Equal("Loading", label.text);
        Host.Run(0.1f);
        Assert.Equal("Watch a video" + Environment.NewLine + "to continue", label.text);

        // Closed without the reward: one more retry counted, and a fresh load.
        video.HandleRewardBasedVideoClosed(null, EventArgs.Empty);
        Assert.Equal(2, PlayerPrefs.GetInt("Retries"));
        Host.Frame();
        Assert.Equal("Loading", label.text);
        Host.Run(0.1f);
        Assert.Equal(2, Loads());

        // The tap alone does not continue the game; the Game scene is loaded within the next 0.1
        // s.
        video.WatchAddToReplay();
        Assert.False(Continued());
        Host.Run(0.1f);
        Assert.True(Continued());

        // Each load reaches the player once, and none reaches it once its scene is gone.
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), "");
        Host.Run(0.1f);
        Assert.Equal(2, Loads());

        int Loads()
        {
            // Counts occurrences: n matches split the log into n + 1 pieces.
            return log.ToString().Split("HandleRewardBasedVideoLoaded event received").Length - 1;
        }
    }

    [Fact]
    public void LoadFailedOfflineLoadsAgain()
    {
        // The network drops before the video arrives; once back, a new load is asked for, and a tap
        // before it arrives leaves the button working.
        AddPlayer video = Lose();
        Application.internetReachability = NetworkReachability.NotReachable;
        Host.Frame();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Frame();
        video.WatchAddToReplay();
        Host.Run(0.1f);
        Assert.False(Continued());
        video.WatchAddToReplay();
        Host.Run(0.1f);
        Assert.True(Continued());
    }

    [Fact]
    public void NoFillSkipsTheVideo()
    {
        AddPlayer video = Lose();
        // With the load failed as "No fill", the tap continues within one frame without any video.
        video.HandleRewardBasedVideoFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "No fill" });
        video.WatchAddToReplay();
        Host.Frame();
        Assert.True(Continued());
    }
}
