// Stand-in for the Unity engine (UnityEngine): Application (this machine's platform; OpenURL and Quit are reported
// to Engine.Out), Time (the engine's frame clock), Screen, SystemInfo and Debug (to Engine.Log).
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }
        public static string bundleIdentifier { get { return "com.elreno.rhinbo"; } }
        public static int targetFrameRate { get; set; } = -1;
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        // no advertising identifier on a desktop player: refused, as Unity does off iOS/Android/Windows Store
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback) { return false; }
        public static void OpenURL(string url) { Engine.Out.WriteLine("[open url] " + url); }
        public static void Quit()
        {
            Engine.Out.WriteLine("[quit]");
            Engine.Quit();
        }
    }

    public static class Time
    {
        internal static double timeValue, unscaledTimeValue;
        static float scale = 1f;
        public static float time { get { return (float)timeValue; } }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return scale; }
            set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); scale = value; }
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Engine.FixedStep * scale;
            timeValue += deltaTime;
            unscaledTimeValue += Engine.FixedStep;
        }
        internal static void Reset() { timeValue = unscaledTimeValue = 0; scale = 1f; deltaTime = 0f; frameCount = 0; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log.WriteLine(message); }
        public static void LogWarning(object message) { Engine.Log.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Engine.Log.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Engine.Log.WriteLine("Exception: " + exception); }
    }
}
