// Stand-in for Unity's UnityEngine.Application (not the engine): a headless desktop player; the start sets its folders.
using System;
using System.IO;
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static bool s_InLog;

        // Folders: the start may set them (EngineLoop.DataFolder, EngineLoop.PersistentFolder).
        public static string dataPath { get { return EngineLoop.DataFolder; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(EngineLoop.PersistentFolder); return EngineLoop.PersistentFolder; } }
        public static string temporaryCachePath { get { return Path.Combine(EngineLoop.PersistentFolder, "Cache"); } }
        public static string streamingAssetsPath { get { return Path.Combine(EngineLoop.DataFolder, "StreamingAssets"); } }
        public static RuntimePlatform platform { get { return EngineLoop.Platform; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always English here, where Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>
        /// Always reports a local network here, where Unity reports the device's actual connection
        /// state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        // No browser headless: the URL is logged.
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { EngineLoop.Quit(); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback cb = logMessageReceived;
            if (cb == null || s_InLog) return;
            s_InLog = true;
            try { cb(condition, stackTrace, type); } finally { s_InLog = false; }
        }
    }
}
