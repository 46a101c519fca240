// Stand-in shared by the ad SDK stand-ins (AdColony, Google Mobile Ads, Chartboost, Unity Ads, Vungle), which answer
// on the next engine frame (Engine.Later): answers go only to listeners whose component still lives (one test process
// builds and destroys many games).
using System;
using UnityEngine;

static class AdSdk
{
    public static void Raise<T>(T handlers, Action<T> call) where T : Delegate
    {
        if (handlers == null) return;
        foreach (Delegate handler in handlers.GetInvocationList())
            if (!(handler.Target is UnityEngine.Object owner) || owner) call((T)handler);
    }

    public static void Shown(string network, string kind)
    {
        Engine.Out.WriteLine("[ad] " + network + " " + kind + " shown");
    }
}
