using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Elreno.Adrotator
{
    class UnityAds : MonoBehaviour,INetwork
    {

        public static UnityAds current = null;

        public bool isEnabled = true;

        private string gameId = string.Empty;
        private string interstitialZoneId = string.Empty;
        private string videoZoneId = string.Empty;
        private bool isInit = false;

        private bool isInterstitialReady = false;
        private bool isVideoReady = false;

        private void Awake()
        {
            // Singleton
            if (UnityAds.current == null)
            {
                UnityAds.current = this;
                gameId = "YOUR_UNITY_ADS_GAME_ID";
                interstitialZoneId = "video";
                videoZoneId = "rewardedVideo";
            }
        }

        public string GetName()
        {
            return "unity";
        }

        public void SetEnabled(bool enabled)
        {
            this.isEnabled = enabled;
            if (!MyAdRotator.current.UseAdmobMediation)
            {
                Init();
            }
        }

        public void Init()
        {
            if (!isInit && isEnabled)
            {
                Admob.current.RequestVideo();

                if (MyAdRotator.current.TestMode)
                {
                    Advertisement.Initialize(gameId, true);
                }
                else
                {
                    Advertisement.Initialize(gameId);
                }
                StartCoroutine(CheckAdStatus());
				
				isInit = true;
            }
        }
        
        IEnumerator CheckAdStatus()
        {
            while (true)
            {
                if (isInit)
                {
                    if ((!isVideoReady) && (!isInterstitialReady))
                    {
                        isVideoReady = isInterstitialReady = Advertisement.IsReady();
                    }
                }
                else
                {
                    isInterstitialReady = isVideoReady = false;
                }

                yield return new WaitForSeconds(2f);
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
                MyAdRotator.current.OnAdEvent("unity-interstitial-no");
            }
            yield return null;
        }

        public void ShowInterstitial()
        {
            if (IsInterstitialReady())
            {
                isInterstitialReady = isVideoReady = false;
                Advertisement.Show(interstitialZoneId);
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
            if (!isInit)
            {
                Init();
            }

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
                MyAdRotator.current.OnAdEvent("unity-video-no");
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
            if (!isInit)
            {
                Init();
            }

            if (IsVideoReady())
            {
                isInterstitialReady = isVideoReady = false;
                MyAdRotator.current.OnRewardedVideoOpen(GetName());

                Advertisement.Show(videoZoneId, new ShowOptions
                {
                    resultCallback = result =>
                    {
                        if (result.ToString() == "Finished")
                        {
                            // Reward the player
                            MyAdRotator.current.OnVideoReward(3, GetName());
                        }

                        MyAdRotator.current.OnRewardedVideoClosed(GetName());
                    }
                });

            }
        }
        
		public bool IsBannerEnabled(){
			return false;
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

        public void Destroy()
        {
        }
    }
}
