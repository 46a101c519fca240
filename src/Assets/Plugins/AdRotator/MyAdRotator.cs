using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Elreno.Adrotator
{
    public class MyAdRotator : MonoBehaviour
    {

        public static MyAdRotator current = null;

        public bool TestMode = false;
        public bool UseAdmobMediation = false;
        public bool EnableAdmobNativeBanners = false;
        public BannerAlign BannerAlign = BannerAlign.Bottom;

        // cross promotion of a new game, set by the scene
        public string NewGameCode = string.Empty;
        public string NewGameTitle = string.Empty;
        public Sprite NewGameIcon = null;
        public string NewGameURL = string.Empty;

        public bool IsReady = false;
        public bool VideoAdWatched = false;

        private List<INetwork> interstitials = new List<INetwork>();
        private List<INetwork> videos = new List<INetwork>();

        // the network asked now, and how many in a row had nothing to give
        private int interstitialNetwork = 0;
        private int videoNetwork = 0;
        private int interstitialMisses = 0;
        private int videoMisses = 0;

        private bool isVideoPlaying = false;
        private bool isInterstitialShown = false;

        private void Awake()
        {
            // Singleton
            if (MyAdRotator.current == null)
            {
                MyAdRotator.current = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            // the networks beside the rotator, in the order they are asked
            INetwork[] networks = new INetwork[] { GetComponent<Admob>(), GetComponent<UnityAds>(), GetComponent<VungleAds>(), GetComponent<ChartboostAds>(), GetComponent<AdColonyAds>() };

            for (int i = 0; i < networks.Length; i++)
            {
                if (networks[i] == null)
                {
                    continue;
                }

                networks[i].SetEnabled(((MonoBehaviour)networks[i]).enabled);

                if (networks[i].IsInterstitialEnabled())
                {
                    interstitials.Add(networks[i]);
                }
                if (networks[i].IsVideoEnabled())
                {
                    videos.Add(networks[i]);
                }
            }

            RequestInterstitial();
            RequestVideo();

            IsReady = true;
        }

        private void RequestInterstitial()
        {
            if (interstitials.Count > 0)
            {
                interstitials[interstitialNetwork].RequestInterstitial();
            }
        }

        private void RequestVideo()
        {
            if (videos.Count > 0)
            {
                videos[videoNetwork].RequestVideo();
            }
        }

        // "<network>-interstitial-no" or "<network>-video-no": the network asked has nothing to give, ask the next one
        // (once round them all); other events (banners) are not rotated
        public void OnAdEvent(string adEvent)
        {
            if (interstitials.Count > 0 && adEvent == interstitials[interstitialNetwork].GetName() + "-interstitial-no" && ++interstitialMisses < interstitials.Count)
            {
                interstitialNetwork = (interstitialNetwork + 1) % interstitials.Count;
                RequestInterstitial();
            }
            if (videos.Count > 0 && adEvent == videos[videoNetwork].GetName() + "-video-no" && ++videoMisses < videos.Count)
            {
                videoNetwork = (videoNetwork + 1) % videos.Count;
                RequestVideo();
            }
        }

        public bool IsVideoLoaded()
        {
            return ReadyNetwork(videos, true) != null;
        }

        private INetwork ReadyNetwork(List<INetwork> networks, bool video)
        {
            for (int i = 0; i < networks.Count; i++)
            {
                if (video ? networks[i].IsVideoReady() : networks[i].IsInterstitialReady())
                {
                    return networks[i];
                }
            }
            return null;
        }

        public IEnumerator ShowVideo()
        {
            VideoAdWatched = false;

            INetwork network = ReadyNetwork(videos, true);
            if (network == null)
            {
                yield break;
            }

            isVideoPlaying = true;
            network.ShowVideo();

            while (isVideoPlaying)
            {
                yield return null;
            }

            // the network that served is asked for the next one
            videoNetwork = videos.IndexOf(network);
            videoMisses = 0;
            RequestVideo();
        }

        public void OnRewardedVideoOpen(string network)
        {
            if (SessionManager.current != null)
            {
                SessionManager.current.VideoAdViews++;
            }
        }

        public void OnVideoReward(int amount, string network)
        {
            VideoAdWatched = true;
        }

        public void OnRewardedVideoClosed(string network)
        {
            isVideoPlaying = false;
        }

        // a rewarded video stood for this run's interstitial
        public void OnInterstitialShown()
        {
            isInterstitialShown = true;
        }

        public void ShowInterstitials(bool always)
        {
            // networks that all had nothing to give are asked again after each run
            if (interstitialMisses >= interstitials.Count)
            {
                interstitialNetwork = interstitialMisses = 0;
                RequestInterstitial();
            }
            if (videoMisses >= videos.Count)
            {
                videoNetwork = videoMisses = 0;
                RequestVideo();
            }

            if (isInterstitialShown && !always)
            {
                isInterstitialShown = false;
                return;
            }
            isInterstitialShown = false;

            INetwork network = ReadyNetwork(interstitials, false);
            if (network == null)
            {
                return;
            }

            network.ShowInterstitial();
            if (SessionManager.current != null)
            {
                SessionManager.current.InterstitialAdViews++;
            }

            interstitialNetwork = interstitials.IndexOf(network);
            interstitialMisses = 0;
            RequestInterstitial();
        }
    }
}
