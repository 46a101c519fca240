// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): banners, native express ads, interstitials and the rewarded
// video load at once; a shown interstitial or video is reported (the video opens, rewards and closes); nothing is displayed.
// Tests set AdRequest.NoFill to have no request filled, RewardBasedVideoAd.Skip to have the video closed before its reward.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize(0, 0);

        public AdSize(int width, int height) { }
    }

    public class AdRequest
    {
        public static bool NoFill = false;
        public List<string> TestDevices = new List<string>();

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    // what the ad kinds share: a request loads (or fails) on the next frame, until the ad is destroyed
    public abstract class AdLoader
    {
        protected bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            loaded = false;
            UnityEngine.Engine.Later(() =>
            {
                if (destroyed) return;
                loaded = !AdRequest.NoFill;
                if (loaded)
                    AdSdk.Raise(OnAdLoaded, h => h(this, EventArgs.Empty));
                else
                    AdSdk.Raise(OnAdFailedToLoad, h => h(this, new AdFailedToLoadEventArgs()));
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class BannerView : AdLoader
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
    }

    public class NativeExpressAdView : AdLoader
    {
        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) { }
    }

    public class InterstitialAd : AdLoader
    {
        public InterstitialAd(string adUnitId) { }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdSdk.Shown("admob", "interstitial");
        }
    }

    public class RewardBasedVideoAd : AdLoader
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public static bool Skip = false;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) { LoadAd(request); }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdSdk.Shown("admob", "rewarded video");
            UnityEngine.Engine.Later(() =>
            {
                AdSdk.Raise(OnAdOpening, h => h(this, EventArgs.Empty));
                if (!Skip)
                    AdSdk.Raise(OnAdRewarded, h => h(this, new Reward()));
                AdSdk.Raise(OnAdClosed, h => h(this, EventArgs.Empty));
            });
        }
    }
}
