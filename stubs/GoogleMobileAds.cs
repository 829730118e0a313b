// Stand-in for the Google Mobile Ads plugin: ads always load, and showing them only prints.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string app_id) { Debug.Log("MobileAds initialized: " + app_id); }
    }

    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdSize
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public AdSize(int w, int h) { Width = w; Height = h; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        private readonly string id;
        public BannerView(string _id, AdSize size, AdPosition position) { id = _id; }
        public void LoadAd(AdRequest request) { Debug.Log("Banner " + id + " shown"); }
        public void Hide() { Debug.Log("Banner " + id + " hidden"); }
        public void Destroy() { Debug.Log("Banner " + id + " destroyed"); }
    }

    public class InterstitialAd
    {
        private readonly string id;
        private bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string _id) { id = _id; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            Debug.Log("Interstitial " + id + " showing");
            Host.Later(3f, () => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }

        public void Destroy() { loaded = false; Debug.Log("Interstitial " + id + " destroyed"); }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        static RewardBasedVideoAd() { Host.Resetting += () => instance = null; }

        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        public void LoadAd(AdRequest request, string id)
        {
            loaded = true;
            Raise(OnAdLoaded, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Rewarded video showing");
            Raise(OnAdOpening, EventArgs.Empty);
            Raise(OnAdStarted, EventArgs.Empty);
            Raise(OnAdRewarded, new Reward { Type = "reward", Amount = 1 });
            Raise(OnAdClosed, EventArgs.Empty);
        }

        private void Raise<T>(EventHandler<T> handler, T args) { if (handler != null) handler(this, args); }
    }
}
