using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Elreno.Adrotator
{
    class VungleAds : MonoBehaviour, INetwork
    {

        public static VungleAds current = null;

        public bool isEnabled = true;

        private bool isInit = false;

        private bool isInterstitialReady = false;
        private bool isVideoReady = false;

        private bool isLastVideoRewarded = false;

        private void Awake()
        {
            // Singleton
            if (VungleAds.current == null)
            {
                VungleAds.current = this;

                Vungle.adPlayableEvent += (bool isAdAvailable) =>
                {
                    isVideoReady = isInterstitialReady = isAdAvailable;
                };

                Vungle.onAdStartedEvent += () =>
                {
                    MyAdRotator.current.OnRewardedVideoOpen(GetName());
                };

                Vungle.onAdFinishedEvent += (arg) =>
                {
                    if (arg.IsCompletedView && isLastVideoRewarded)
                    {
                        MyAdRotator.current.OnVideoReward(3, GetName());
                    }
                    MyAdRotator.current.OnRewardedVideoClosed(GetName());
                };

            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                Vungle.onPause();
            }
            else
            {
                Vungle.onResume();
            }
        }

        public string GetName()
        {
            return "vungle";
        }

        public void SetEnabled(bool enabled)
        {
            this.isEnabled = enabled;
        }

        public void Init()
        {
            if (!isInit)
            {
                isInit = true;
                Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", "YOUR_VUNGLE_WINDOWS_APP_ID");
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
            Init();

            if (IsInterstitialReady())
            {
                return;
            }

            StartCoroutine(_CheckRequestInterstitial());
        }

        IEnumerator _CheckRequestInterstitial()
        {
            yield return new WaitForSeconds(10f);
            if (!IsInterstitialReady())
            {
                MyAdRotator.current.OnAdEvent("vungle-interstitial-no");
            }
            yield return null;
        }

        public void ShowInterstitial()
        {
            if (IsInterstitialReady())
            {
                isLastVideoRewarded = false;
                isInterstitialReady = isVideoReady = false;
                var options = new Dictionary<string, object>();
                options["incentivized"] = false;
                Vungle.playAdWithOptions(options);
            }
        }

        public bool IsInterstitialReady()
        {
            if (!isInit)
            {
                return false;
            }

            return isInterstitialReady;
        }

        public void RequestVideo()
        {
            Init();

            if (IsVideoReady())
            {
                return;
            }

            StartCoroutine(_CheckRequestVideo());
        }

        IEnumerator _CheckRequestVideo()
        {
            yield return new WaitForSeconds(10f);
            if (!IsVideoReady())
            {
                MyAdRotator.current.OnAdEvent("vungle-video-no");
            }
            yield return null;
        }

        public bool IsVideoReady()
        {
            if (!isInit)
            {
                return false;
            }

            return isVideoReady;
        }

        public void ShowVideo()
        {
            if (IsVideoReady())
            {
                isLastVideoRewarded = true;
                isInterstitialReady = isVideoReady = false;
                var options = new Dictionary<string, object>();
                options["incentivized"] = true;
                options["backImmediately"] = false;
                Vungle.playAdWithOptions(options);
            }
        }

        public bool IsBannerEnabled()
        {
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

    }
}
