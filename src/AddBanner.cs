/*
 * Shows one bottom banner ad that every instance shares through a static field. Start initializes
 * the ad SDK and builds and loads the banner only when none exists; Close hides and destroys it so
 * a later Start can build a new one.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AddBanner : MonoBehaviour {
    public string appId;
    public string pubId;
    /// <summary>
    /// Static, so all instances share one banner and Start creates it only while this is null.
    /// </summary>
    static BannerView bannerView;
    
    void Start () {
        MobileAds.Initialize(appId);
        if(bannerView == null) {
            bannerView = new BannerView(pubId, AdSize.Banner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
            bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        }
    }

    public void HandleOnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void Close() {
        bannerView.Hide();
        bannerView.Destroy();
        bannerView = null;
        Debug.Log("Texas en fuego: " + (bannerView == null));
    }

}
