// Stand-in for the Chartboost SDK (ChartboostSDK): interstitials and rewarded videos cache at once; a shown rewarded video
// completes with its reward and closes; nothing is displayed. Tests set Chartboost.NoFill to have no ad cached.
using System;

namespace ChartboostSDK
{
    public enum CBImpressionError { NoAdFound }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    // one cache per kind: the game uses the default location only
    public static class Chartboost
    {
        public static bool NoFill = false;
        static bool autoCache = true, interstitial, rewardedVideo;

        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;

        public static void setAutoCacheAds(bool autoCacheAds) { autoCache = autoCacheAds; }

        public static void cacheInterstitial(CBLocation location)
        {
            UnityEngine.Engine.Later(() =>
            {
                interstitial = !NoFill;
                if (interstitial)
                    AdSdk.Raise(didCacheInterstitial, h => h(location));
                else
                    AdSdk.Raise(didFailToLoadInterstitial, h => h(location, CBImpressionError.NoAdFound));
            });
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitial) return;
            interstitial = false;
            AdSdk.Shown("chartboost", "interstitial");
            if (autoCache) cacheInterstitial(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            UnityEngine.Engine.Later(() =>
            {
                rewardedVideo = !NoFill;
                if (rewardedVideo)
                    AdSdk.Raise(didCacheRewardedVideo, h => h(location));
                else
                    AdSdk.Raise(didFailToLoadRewardedVideo, h => h(location, CBImpressionError.NoAdFound));
            });
        }

        public static bool hasRewardedVideo(CBLocation location) { return rewardedVideo; }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!rewardedVideo) return;
            rewardedVideo = false;
            AdSdk.Shown("chartboost", "rewarded video");
            UnityEngine.Engine.Later(() =>
            {
                AdSdk.Raise(didCompleteRewardedVideo, h => h(location, 1));
                AdSdk.Raise(didCloseRewardedVideo, h => h(location));
                if (autoCache) cacheRewardedVideo(location);
            });
        }
    }
}
