// Stand-in for the AdMob plug-in (GoogleMobileAds.Api): rewarded video, interstitial, ad request,
// reward and banner types, with only the members the game calls. Every ad loads and plays to its
// end; the events are raised by the host loop on the next frame, on the main thread.
// Tests: RewardBasedVideoAd.Reset() / InterstitialAd.Reset(); records RewardBasedVideoAd.ShownCount,
// InterstitialAd.Shown (ad unit ids shown).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView { }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        /// <summary>Test record: rewarded videos shown since the last Reset.</summary>
        public static int ShownCount;
        /// <summary>Test control: a fresh shared instance (no handlers, nothing loaded), records cleared.</summary>
        public static void Reset() { instance = null; ShownCount = 0; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Host.After(0f, () => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShownCount++;
            Host.After(0f, () =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class InterstitialAd
    {
        /// <summary>Test record: ad unit ids of the interstitials shown since the last Reset.</summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>Test control: clears the records.</summary>
        public static void Reset() { Shown.Clear(); }

        readonly string adUnitId;
        bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Host.After(0f, () => { if (!destroyed) loaded = true; });
        }

        public bool IsLoaded() { return loaded && !destroyed; }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Shown.Add(adUnitId);
            Host.After(0f, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }
}
