// Stand-in shared by the ad SDK stand-ins (AdColony, Google Mobile Ads, Chartboost, Unity Ads, Vungle): the SDKs answer
// from their own threads, so the stand-ins answer on the next engine frame, through a hidden kept object; answers go only
// to listeners whose component still lives (one test process builds and destroys many games).
using System;
using System.Collections.Generic;
using UnityEngine;

class AdSdk : MonoBehaviour
{
    static AdSdk runner;
    readonly List<Action> answers = new List<Action>();

    public static void Later(Action answer)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("AdSdk");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AdSdk>();
        }
        runner.answers.Add(answer);
    }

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

    void Update()
    {
        Action[] now = answers.ToArray();
        answers.Clear();
        foreach (Action answer in now) answer();
    }
}
