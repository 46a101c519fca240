using UnityEngine;

namespace Elreno.Adrotator
{
    class ChartboostAds : MonoBehaviour, INetwork
    {
        public static ChartboostAds current = null;

        public bool isEnabled = true;
        public bool EnabledVideo = true;

        private bool IsInit = false;
        private bool isInterstitialReady = false;
        private bool isRewardVideoReady = false;
        private bool isRewardedVideoPlaying = false;

        private void Awake()
        {
            // Singleton
            if (ChartboostAds.current == null)
            {
                ChartboostAds.current = this;

                ChartboostSDK.Chartboost.setAutoCacheAds(false);
            }
        }

        public string GetName()
        {
            return "chartboost";
        }

        public void SetEnabled(bool enabled)
        {
            this.isEnabled = enabled;

            if (enabled)
            {
                Init();
            }
        }

        public void Init()
        {
            if (!IsInit)
            {
                IsInit = true;
            }
        }

        public void CreateBanner()
        {
        }

        public void DestroyBanner()
        {
        }

        void OnEnable()
        {
            ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
            ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial; //cache complete

            ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
            ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo; //cache complete
            ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo; //user recieve reward
            ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo; //user closes the forced ad
        }

        void OnDisable()
        {
            ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
            ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitial; //cache complete

            ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
            ChartboostSDK.Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo; //cache complete

            ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo; //user recieve reward
            ChartboostSDK.Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo; //user recieve reward closes the forced ad
        }

        public void RequestInterstitial()
        {
            if (IsInterstitialReady())
            {
                return;
            }

            if (IsInit)
            {
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
            }
            else
            {
                MyAdRotator.current.OnAdEvent("chartboost-interstitial-no");
            }
        }

        public bool IsInterstitialReady()
        {
            return isInterstitialReady;
        }

        public void ShowInterstitial()
        {
            if (!IsInit || !IsInterstitialReady())
            {
                return;
            }
            isInterstitialReady = false;
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        }
        
        public void RequestVideo()
        {
            if (IsVideoReady())
            {
                return;
            }
            if (IsInit && EnabledVideo && (!isRewardedVideoPlaying))
            {
                ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
            }
            else
            {
                MyAdRotator.current.OnAdEvent("chartboost-video-no");
            }
        }
        
        public bool IsVideoReady()
        {
            return isRewardVideoReady;
        }
        
        public void ShowVideo()
        {
            if (!IsVideoReady())
            {
                return;
            }

            isRewardVideoReady = false;
            isRewardedVideoPlaying = true;
            MyAdRotator.current.OnRewardedVideoOpen(GetName());
            ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
        }

        public bool IsBannerEnabled()
        {
            if (!isEnabled)
            {
                return false;
            }
            return false;
        }
        public bool IsInterstitialEnabled()
        {
            if (!isEnabled)
            {
                return false;
            }
            return true;
        }
        public bool IsVideoEnabled()
        {
            if (!isEnabled)
            {
                return false;
            }
            return true;
        }

        public void Destroy()
        {
        }

        // ####################################
        // Handle delegate notifications
        // ####################################

        void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
        {
            isInterstitialReady = false;
            MyAdRotator.current.OnAdEvent("chartboost-interstitial-no");
        }

        void didCacheInterstitial(ChartboostSDK.CBLocation location)
        {
            isInterstitialReady = true;
        }



        void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
        {
            isRewardVideoReady = false;
            MyAdRotator.current.OnAdEvent("chartboost-video-no");
        }

        void didCacheRewardedVideo(ChartboostSDK.CBLocation location)
        {

            if (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default))
            {
                isRewardVideoReady = true;
            }
            else
            {
                isRewardVideoReady = false;
                MyAdRotator.current.OnAdEvent("chartboost-video-no");
            }
        }

        void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
        {
            MyAdRotator.current.OnVideoReward(reward, GetName());
        }

        void didCloseRewardedVideo(ChartboostSDK.CBLocation location)
        {
            isRewardedVideoPlaying = false;
            MyAdRotator.current.OnRewardedVideoClosed(GetName());
        }

    }
}
