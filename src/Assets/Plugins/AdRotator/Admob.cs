using GoogleMobileAds.Api;
using System;
using UnityEngine;

namespace Elreno.Adrotator
{
    class Admob : MonoBehaviour, INetwork
    {

        public static Admob current = null;
        //public
        public bool isEnabled = true;
        public string[] TestDevices = new string[] {  };

        //private
        private BannerView bannerView;
        private InterstitialAd interstitial;
        private RewardBasedVideoAd rewardVideo;
        private NativeExpressAdView nativeAd;

        private bool isInit = false;
        private bool isInterstitialLoaded = false;
        private bool isVideoLoaded = false;

        private void Awake()
        {
            // Singleton
            if (Admob.current == null)
            {
                Admob.current = this;
            }
        }

        public string GetName()
        {
            return "admob";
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
            if (!isInit)
            {

                rewardVideo = RewardBasedVideoAd.Instance;
                rewardVideo.OnAdLoaded += this.OnVideoLoaded;
                rewardVideo.OnAdFailedToLoad += this.OnVideoFailed;
                rewardVideo.OnAdRewarded += this.OnVideoReward;
                rewardVideo.OnAdClosed += this.OnVideoClosed;
                rewardVideo.OnAdOpening += OnVideoOpening;
                isInit = true;
            }
        }

        private AdRequest createAdRequest()
        {
            AdRequest request = new AdRequest.Builder().Build();

            if (MyAdRotator.current.TestMode)
            {
                for (int i=0; i < TestDevices.Length; i++)
                {
                    request.TestDevices.Add(TestDevices[i]);
                }
            }
            return request;

        }

        public void CreateBanner()
        {           
            if (!isEnabled || !isInit)
            {
                MyAdRotator.current.OnAdEvent("admob-no");
                return;
            }

            if (MyAdRotator.current.EnableAdmobNativeBanners)
            {
                // Create a 320x80 native express ad at the bottom of the screen.

                if (nativeAd == null)
                {
                    nativeAd = new NativeExpressAdView(string.Empty
                        , new AdSize(320, 80)
                        , AdPosition.Bottom
                        );

                    // Register for ad events.
                    nativeAd.OnAdLoaded += this.OnNativeAdLoaded;
                    nativeAd.OnAdFailedToLoad += (s, e) =>
                    {
                        OnNativeAdFailed();
                    };
                }

                // Load a banner ad.
                nativeAd.LoadAd(createAdRequest());
            }
            else
            {
                // Create a smart banner at the configured position.
                if (bannerView == null)
                {
                    bannerView = new BannerView("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.SmartBanner, GetPosition());
                    // Register for ad events.
                    bannerView.OnAdLoaded += this.OnBannerLoaded;
                    bannerView.OnAdFailedToLoad += this.OnBannerFailed;
                }


                // Load a banner ad.
                bannerView.LoadAd(createAdRequest());
            }
        }

        private void OnNativeAdLoaded(object sender, EventArgs args)
        {
            MyAdRotator.current.OnAdEvent("admob-yes");
        }

        private void OnNativeAdFailed()
        {
            MyAdRotator.current.OnAdEvent("admob-no");
            
            if (nativeAd != null)
            {
                nativeAd.Destroy();
                nativeAd = null;
            }
        }

        public void DestroyBanner()
        {
            //This destroys the BannerView object and returns its resources to the system. P
            //lease call this when you are doing with the banner view object
            //(or you are leaving/quitting your app) so resources can be freed up.
            //There is also the option of hiding the banner using the Hide and Show,
            //if you plan on re-using the banner.

            if (MyAdRotator.current.EnableAdmobNativeBanners)
            {
                if (nativeAd != null)
                {
                    nativeAd.Destroy();
                    nativeAd = null;
                }
            }
            else
            { 
                if (bannerView != null)
                {
                    bannerView.Destroy();
                    bannerView = null;
                }
            }
        }

        public void RequestInterstitial()
        {
            if (!isEnabled || !isInit)
            {
                MyAdRotator.current.OnAdEvent("admob-interstitial-no");
                return;
            }

            if (IsInterstitialReady())
            {
                return;
            }

            if (interstitial != null) interstitial.Destroy();
            // Initialize an InterstitialAd.
            interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

            // Register for ad events.
            interstitial.OnAdLoaded += this.OnInterstitialLoaded;
            interstitial.OnAdFailedToLoad += this.OnInterstitialFailed;

            // Load an interstitial ad.
            interstitial.LoadAd(createAdRequest());
        }

        public void ShowInterstitial()
        {
            if (IsInterstitialReady())
            {
                isInterstitialLoaded = false;
                interstitial.Show();
            }
        }

        public bool IsInterstitialReady()
        {
            if (interstitial == null)
            {
                return false;
            }

            return isInterstitialLoaded;
        }

        public void RequestVideo()
        {
            if (!isEnabled || !isInit)
            {
                MyAdRotator.current.OnAdEvent("admob-video-no");
                return;
            }

            if (IsVideoReady())
            {
                return;
            }

            rewardVideo.LoadAd(createAdRequest(), "YOUR_ADMOB_REWARDED_VIDEO_UNIT_ID");
        }

        public bool IsVideoReady()
        {
            if (rewardVideo == null)
            {
                return false;
            }

            return isVideoLoaded;
        }

        public void ShowVideo()
        {
            if (IsVideoReady())
            {
                isVideoLoaded = false;
                rewardVideo.Show();
            }
        }

		public bool IsBannerEnabled(){
			if (!isEnabled){
				return false;
			}
			return true;
		}
		
		public bool IsInterstitialEnabled(){
			if (!isEnabled){
				return false;
			}
			return true;
		}
		
		public bool IsVideoEnabled(){
			if (!isEnabled){
				return false;
			}
			return true;
		}

        private AdPosition GetPosition()
        {
            if (MyAdRotator.current.BannerAlign == BannerAlign.Top)
            {
                return AdPosition.Top;
            }
            else
            {
                return AdPosition.Bottom;
            }
        }

        public void Destroy()
        {
        }

        public void OnBannerLoaded(object sender, EventArgs args)
        {
            MyAdRotator.current.OnAdEvent("admob-yes");
        }

        public void OnBannerFailed(object sender, AdFailedToLoadEventArgs args)
        {
            MyAdRotator.current.OnAdEvent("admob-no");
        }

        public void OnInterstitialLoaded(object sender, EventArgs args)
        {

            if (interstitial.IsLoaded())
            {
                isInterstitialLoaded = true;
            }
            else
            {
                isInterstitialLoaded = false;
            }
        }

        public void OnInterstitialFailed(object sender, AdFailedToLoadEventArgs args)
        {
            isInterstitialLoaded = false;
            MyAdRotator.current.OnAdEvent("admob-interstitial-no");
        }

        public void OnVideoLoaded(object sender, EventArgs args)
        {
            if (rewardVideo.IsLoaded())
            {
                isVideoLoaded = true;
            }
            else
            {
                isVideoLoaded = false;
            }
        }

        public void OnVideoFailed(object sender, AdFailedToLoadEventArgs args)
        {
            isVideoLoaded = false;
            MyAdRotator.current.OnAdEvent("admob-video-no");
        }

        private void OnVideoOpening(object sender, EventArgs args)
        {
            MyAdRotator.current.OnRewardedVideoOpen(GetName());
        }

        // Invoked when the ad is closed.
        public void OnVideoClosed(object sender, EventArgs args)
        {
            MyAdRotator.current.OnRewardedVideoClosed(GetName());
        }

        public void OnVideoReward(object sender, Reward args)
        {
            MyAdRotator.current.OnVideoReward(3, GetName());
        }
    }

}
