// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): ready one frame after Initialize; a shown ad finishes and
// answers its result callback; nothing is displayed. Tests set Advertisement.NoFill to have no ad ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool NoFill = false;
        static bool initialized;

        public static void Initialize(string gameId) { Initialize(gameId, false); }

        public static void Initialize(string gameId, bool testMode)
        {
            Engine.Later(() => initialized = true);
        }

        public static bool IsReady() { return initialized && !NoFill; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady() ? ShowResult.Finished : ShowResult.Failed;
            if (result == ShowResult.Finished)
                AdSdk.Shown("unity", placementId);
            if (options != null && options.resultCallback != null)
                Engine.Later(() => AdSdk.Raise(options.resultCallback, h => h(result)));
        }
    }
}
