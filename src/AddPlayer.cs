/*
 * Drives a "watch a rewarded video to continue" button. While the network is reachable, Update
 * requests a rewarded video and sets the button label, the SDK callbacks flip a set of bool flags,
 * and WatchAddToReplay either shows the loaded video or moves to the next scene. A reward loads
 * goToSceneAfter. Closing the video without a reward adds a retry in PlayerPrefs and clears the
 * flags, so Update starts a new load. The ad object is the SDK's shared instance, so Start
 * subscribes four handlers and OnDestroy removes the same four.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AddPlayer : MonoBehaviour {
    public string pubId;
    public string goToSceneAfter;
    public Text buttonLoose;
    [Tooltip("In seconds")]
    public float coolDownTime;
    public string regularText;
    public string noNetText;
    public string timerText;
    public string loadingText;

    RewardBasedVideoAd vidView;
    bool tried;
    /// <summary>
    /// Set once a load is requested, so Update asks only once per frame cycle until a failure or a
    /// close clears it.
    /// </summary>
    bool loading;
    bool rewarding;
    bool rewarded;
    bool closed;
    bool noFill;
    bool skipped;
    bool net;
    float coolDownTimer;

    // Use this for initialization
    void Start () {
    	vidView = RewardBasedVideoAd.Instance;
        vidView.OnAdRewarded += HandleRewardBasedVideoRewarded;
        vidView.OnAdLoaded += HandleRewardBasedVideoLoaded;
        vidView.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        vidView.OnAdClosed += HandleRewardBasedVideoClosed;
        // A ';' in any of the inspector texts becomes a line break, e.g. "Watch;to retry" shows on
        // two lines.
        regularText = regularText.Replace(";", Environment.NewLine);
        noNetText = noNetText.Replace(";", Environment.NewLine);
        timerText = timerText.Replace(";", Environment.NewLine);
        loadingText = loadingText.Replace(";", Environment.NewLine);
        Debug.Log("Started add player");
    }

    /// <summary>
    /// Ignores presses while offline. With no fill it goes straight to the next scene. Otherwise it
    /// shows the video only when a load result has arrived, no show is under way and the SDK
    /// reports the video loaded; the IsLoaded check matters because a failed load also sets tried.
    /// </summary>
    public void WatchAddToReplay() {
        Debug.Log("Pride sm: " + tried + " " + rewarding + " " + rewarded);
        if(net) {
            if(hasFill) {
                if(tried && rewarding == false) {
                	if(vidView.IsLoaded()) {
                	    rewarding = true;
                	    vidView.Show();
                	}
                    Debug.Log("Showing");
                } else if(skipped && coolDownTimer <= 0) {
                    GoToSceneAfter();
                }
            } else {
                GoToSceneAfter();
            }
        }
    }

    void Update() {
        if(closed && !rewarded && !skipped) {
            tried = false;
            loading = false;
            noFill = false;
        } else {
            // Offline shows noNetText and clears net, so WatchAddToReplay ignores presses until
            // the network returns.
            if(Application.internetReachability.Equals(NetworkReachability.NotReachable)) {
                buttonLoose.GetComponent<Text>().text = noNetText;
                net = false;
            } else {
                net = true;
                if(loading == false) {
                    Debug.Log("Requesting ad load");
                    AdRequest request = new AdRequest.Builder().Build();
                    vidView.LoadAd(request, pubId);
                    loading = true;
                }
                // Before any load result the label reads loadingText. After one it reads
                // regularText, or timerText while the cooldown is still above zero.
                if(tried) {
                    buttonLoose.GetComponent<Text>().text = coolDownTimer <= 0 ? regularText : timerText;
                } else {
                    buttonLoose.GetComponent<Text>().text = loadingText;
                }
            }
        }
        // While skipped, the label shows timerText plus the rounded seconds left, e.g. 4.6 shows
        // as "5". The countdown uses unscaled time, so it runs even when Time.timeScale is 0. At
        // zero the show flags reset.
        if(skipped) {
            if(coolDownTimer > 0) {
                buttonLoose.GetComponent<Text>().text = timerText + coolDownTimer.ToString("0");
                coolDownTimer -= Time.unscaledDeltaTime;
            } else {
                rewarding = false;
                rewarded = false;
                closed = false;
                skipped = false;
            }
        }
    }

    // The ad singleton outlives the scene, so a destroyed player must stop receiving its events.
    void OnDestroy() {
        vidView.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        vidView.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        vidView.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        vidView.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

    public void GoToSceneAfter() {
        SceneManager.LoadScene(goToSceneAfter);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
        rewarded = true;
        GoToSceneAfter();
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
        Debug.Log("HandleRewardBasedVideoLoaded event received");
        tried = true;
    }

    /// <summary>
    /// Any failure message containing "fill" counts as no fill; any other failure lets Update request
    /// a new load. tried is set on failure too, so the button leaves the loading text.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        noFill = args.Message.Contains("fill");
        if(!noFill) {
            loading = false;
        }
        tried = true;
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
        Debug.Log("HandleRewardBasedVideoClosed: " + rewarding + " " + tried);
        if(tried) {
            closed = true;
        }
        // Closed without a reward: adds one to the stored "Retries" count (GetInt gives 0 when
        // unset) and clears every flag, so Update requests a fresh video.
        if (!rewarded) {
            PlayerPrefs.SetInt("Retries", PlayerPrefs.GetInt("Retries")+1);
            Debug.Log("SBD: " + PlayerPrefs.GetInt("Retries"));
            rewarding = false;
            rewarded = false;
            closed = false;
            skipped = false;
            tried = false;
            loading = false;
            noFill = false;
        }
    }

    public bool hasFill {
        get {
            return !noFill;
        }
    }
}
