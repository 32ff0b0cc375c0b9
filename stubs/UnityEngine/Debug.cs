// Stand-in for Unity's UnityEngine.Debug (not the engine): writes the game's log to the console and raises Application.logMessageReceived.
using System;
namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static ILogger logger { get { return Logger.s_Default; } }

        internal static void Write(LogType type, string message, string stackTrace)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            // As Unity's console, an exception shows where it was thrown.
            if (type == LogType.Exception && stackTrace.Length > 0) Console.WriteLine(stackTrace);
            Application.RaiseLog(message, stackTrace, type);
        }
        public static void Log(object message) { Write(LogType.Log, Convert.ToString(message), ""); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, Convert.ToString(message), ""); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, Convert.ToString(message), ""); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        // Draws in the editor's scene view: nothing to draw headless.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        // Pauses the editor; nothing to pause headless.
        public static void Break() { }
    }
}
