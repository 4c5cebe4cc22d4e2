// A plain stand-in for the Google Mobile Ads plugin (the part that src/GoogleMobileAds does not
// hold). No ad service is reached: a load fills unless the device is offline when its result
// arrives, as an event on the main thread in a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        internal static BannerView last;
        internal bool shown;
        bool destroyed;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            last = this;
        }

        /// <summary>
        /// Once loaded, the banner shows at its position.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            AdEvents.Later(() => {
                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    OnAdFailedToLoad?.Invoke(this, AdEvents.NetworkError());
                } else {
                    shown = !destroyed;
                }
            });
        }

        public void Hide()
        {
            shown = false;
        }

        public void Destroy()
        {
            destroyed = true;
            shown = false;
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public static RewardBasedVideoAd Instance {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        internal static void Reset()
        {
            instance = null;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdEvents.Later(() => {
                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    OnAdFailedToLoad?.Invoke(this, AdEvents.NetworkError());
                } else {
                    loaded = true;
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// The video plays through: rewarded, then closed.
        /// </summary>
        public void Show()
        {
            if (!loaded) {
                return;
            }
            loaded = false;
            AdEvents.Later(() => {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    /// <summary>
    /// The plugin's hidden persistent object: raises queued results on the main thread, each in
    /// a frame after the one that asked for it.
    /// </summary>
    class AdEvents : MonoBehaviour
    {
        static AdEvents current;
        List<(int frame, Action raise)> queue = new List<(int, Action)>();

        internal static void Later(Action raise)
        {
            if (current == null) {
                GameObject go = new GameObject("AdEvents");
                DontDestroyOnLoad(go);
                current = go.AddComponent<AdEvents>();
            }
            current.queue.Add((Time.frameCount, raise));
        }

        internal static AdFailedToLoadEventArgs NetworkError()
        {
            return new AdFailedToLoadEventArgs { Message = "Network Error" };
        }

        void Update()
        {
            foreach ((int frame, Action raise) entry in queue.ToArray()) {
                if (entry.frame < Time.frameCount) {
                    queue.Remove(entry);
                    entry.raise();
                }
            }
        }
    }
}
