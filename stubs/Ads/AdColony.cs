// Stand-in for the AdColony SDK (namespace AdColony): the classes the game's copy lacks (Ads, AppOptions, AdOptions, Zone,
// InterstitialAd); the enums stay in src/Assets/Adcolony. Zones configure and fill at once, a shown ad opens, grants its
// reward and closes; nothing is displayed. Tests set Ads.NoFill to have no zone fill.
using System;
using System.Collections.Generic;

namespace AdColony
{
    public class AppOptions
    {
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class Zone { }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        public static bool NoFill = false;

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd, string, AdsIAPEngagementType> OnIAPOpportunity;
        public static event Action<string, string> OnCustomMessageReceived;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions options, params string[] zoneIds)
        {
            List<Zone> zones = new List<Zone>();
            foreach (string id in zoneIds)
                zones.Add(new Zone());
            UnityEngine.Engine.Later(() => AdSdk.Raise(OnConfigurationCompleted, h => h(zones)));
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            UnityEngine.Engine.Later(() =>
            {
                if (NoFill)
                    AdSdk.Raise(OnRequestInterstitialFailed, h => h());
                else
                    AdSdk.Raise(OnRequestInterstitial, h => h(new InterstitialAd { ZoneId = zoneId }));
            });
        }

        // every zone counts as rewarded: the reward comes for each ad watched, the game tells its zones apart
        public static void ShowAd(InterstitialAd ad)
        {
            AdSdk.Shown("adcolony", ad.ZoneId);
            UnityEngine.Engine.Later(() =>
            {
                AdSdk.Raise(OnOpened, h => h(ad));
                AdSdk.Raise(OnRewardGranted, h => h(ad.ZoneId, true, "reward", 1));
                AdSdk.Raise(OnClosed, h => h(ad));
            });
        }
    }
}
