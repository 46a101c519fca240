using AdColony;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Elreno.Adrotator
{

    class AdColonyAds : MonoBehaviour, INetwork
    {

        public static AdColonyAds current = null;

        public bool isEnabled = true;

        private string appId = string.Empty;
        private string interstitialZoneId = string.Empty;
        private string videoZoneId = string.Empty;


        private InterstitialAd InterstitialAd;
        private InterstitialAd VideoAd;

        private bool isInit = false;
        private bool isInterstitialReady = false;
        private bool isVideoReady = false;
        private bool isReady = false;

        private bool autoLoadAdsOnInit = false;

        private void Awake()
        {
            // Singleton
            if (AdColonyAds.current == null)
            {
                AdColonyAds.current = this;
                appId = "YOUR_ADCOLONY_APP_ID";
                interstitialZoneId = "YOUR_ADCOLONY_APP_ID";
                videoZoneId = "YOUR_ADCOLONY_VIDEO_ZONE_ID";

            }
        }

        public string GetName()
        {
            return "adcolony";
        }

        public void SetEnabled(bool enabled)
        {
            this.isEnabled = enabled;
        }
		
        public void Init()
        {
            if (!isInit && appId != string.Empty)                 
            {

                Ads.OnConfigurationCompleted += (List<Zone> zones_) =>
                {
                    if (zones_ == null || zones_.Count <= 0)
                    {
                        return;
                    }

                    isReady = true;

                    if (autoLoadAdsOnInit)
                    {
                        autoLoadAdsOnInit = false;
                        RequestInterstitial();
                        RequestVideo();
                    }
                };

                Ads.OnRequestInterstitial += (InterstitialAd ad_) =>
                {
                    if (ad_.ZoneId == videoZoneId)
                    {
                        isVideoReady = true;
                        VideoAd = ad_;
                    }
                    else
                    {
                        InterstitialAd = ad_;
                        isInterstitialReady = true;
                    }

                };
                Ads.OnRequestInterstitialFailed += () =>
                {
                    MyAdRotator.current.OnAdEvent("adcolony-interstitial-no");
                    MyAdRotator.current.OnAdEvent("adcolony-video-no");
                };
                Ads.OnOpened += (InterstitialAd ad_) =>
                {
                    if (ad_.ZoneId == videoZoneId)
                    {
                        MyAdRotator.current.OnRewardedVideoOpen(GetName());
                        isVideoReady = false;
                    }
                    else
                    {
                        isInterstitialReady = false;
                    }
                };
                Ads.OnClosed += (InterstitialAd ad_) =>
                {
                    if (ad_.ZoneId == videoZoneId)
                    {
                        isVideoReady = false;
                        MyAdRotator.current.OnRewardedVideoClosed(GetName());
                    }
                    else
                    {
                        isInterstitialReady = false;
                    }
                };
                Ads.OnExpiring += (InterstitialAd ad_) =>
                {
                    if (ad_.ZoneId == videoZoneId)
                    {
                        VideoAd = null;
                        isVideoReady = false;
                    }
                    else
                    {
                        InterstitialAd = null;
                        isInterstitialReady = false;
                    }
                };
                Ads.OnIAPOpportunity += (InterstitialAd ad_, string iapProductId_, AdsIAPEngagementType engagement_) =>
                {
                };
                Ads.OnCustomMessageReceived += (string type, string message) =>
                {

                };
                Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) =>
                {
                    if (zoneId == videoZoneId && success)
                    {
                        MyAdRotator.current.OnVideoReward(3, GetName());
                    }
                };

                AppOptions appOptions = new AppOptions();
                appOptions.AdOrientation = AdOrientationType.AdColonyOrientationAll;

                string[] list = new string[] { interstitialZoneId, videoZoneId };
                Ads.Configure(appId, appOptions, list);
				
				isInit = true;
            }
        }

        public void CreateBanner()
        {
        }

        public void DestroyBanner()
        {
        }

        public void RequestInterstitial()
        {
            if (!isInit)
            {
                Init();
            }

            if (!isInit)
            {
                MyAdRotator.current.OnAdEvent("adcolony-interstitial-no");
                return;
            }
            
            if (IsInterstitialReady())
            {
                return;
            }

            if (isReady)
            {
                AdOptions ao_ = new AdOptions();
                ao_.ShowPrePopup = false;
                ao_.ShowPostPopup = false;
                Ads.RequestInterstitialAd(interstitialZoneId, ao_);
            }
            else
            {
                autoLoadAdsOnInit = true;
            }
        }

        public void ShowInterstitial()
        {
            if (isInit && isReady)
            {
                if (IsInterstitialReady())
                {
                    isInterstitialReady = false;
                    Ads.ShowAd(InterstitialAd);
                }
            }
        }

        public bool IsInterstitialReady()
        {
            if (!isInit || !isReady)
            {
                return false;
            }
            
            if (InterstitialAd == null)
            {
                return false;
            }

            return isInterstitialReady;
        }

        public void RequestVideo()
        {
            if (!isInit)
            {
                Init();
            }

            if (!isInit)
            {
                MyAdRotator.current.OnAdEvent("adcolony-video-no");
                return;
            }

            if (IsVideoReady())
            {
                return;
            }

            if (isReady)
            {
                AdOptions ao_ = new AdOptions();
                ao_.ShowPrePopup = false;
                ao_.ShowPostPopup = false;
                Ads.RequestInterstitialAd(videoZoneId, ao_);
            }
            else
            {
                autoLoadAdsOnInit = true;
            }
        }

        public bool IsVideoReady()
        {
            if (!isInit || !isReady)
            {
                return false;
            }

            if (VideoAd == null)
            {
                return false;
            }

            return isVideoReady;
        }

        public void ShowVideo()
        {
            if (!isInit)
            {
                Init();
            }

            if (IsVideoReady())
            {
                isVideoReady = false;
                Ads.ShowAd(VideoAd);
            }
        }
		
		public bool IsBannerEnabled(){
			return false;
		}
		
		public bool IsInterstitialEnabled(){
			if (!isEnabled){
				return false;
			}
			return false;
		}
		
		public bool IsVideoEnabled(){
			if (!isEnabled){
				return false;
			}
			return false;
		}

        public void Destroy()
        {
        }
    }
}
