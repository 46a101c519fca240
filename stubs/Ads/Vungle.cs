// Stand-in for the Vungle SDK (Vungle): after init an ad is playable on the next frame (and again after each play); a played
// ad starts and finishes as a completed view; nothing is displayed. Tests set Vungle.NoFill to have no ad playable.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs
{
    public bool IsCompletedView;
}

public static class Vungle
{
    public static bool NoFill = false;
    static bool playable;

    public static event Action<bool> adPlayableEvent;
    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId, string windowsAppId) { Cache(); }

    static void Cache()
    {
        UnityEngine.Engine.Later(() =>
        {
            playable = !NoFill;
            AdSdk.Raise(adPlayableEvent, h => h(playable));
        });
    }

    // nothing plays in real time here, so there is nothing to pause
    public static void onPause() { }

    public static void onResume() { }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (!playable) return;
        playable = false;
        object incentivized;
        AdSdk.Shown("vungle", options.TryGetValue("incentivized", out incentivized) && (bool)incentivized ? "rewarded video" : "interstitial");
        UnityEngine.Engine.Later(() =>
        {
            AdSdk.Raise(onAdStartedEvent, h => h());
            AdSdk.Raise(onAdFinishedEvent, h => h(new AdFinishedEventArgs { IsCompletedView = true }));
            Cache();
        });
    }
}
