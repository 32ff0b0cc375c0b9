/*
 * Thin wrappers over Unity's Debug logging: info, warning and error go to Debug.Log, LogWarning
 * and LogError, and command input and output are written as info messages with a [CMD-IN] or
 * [CMD-OUT] prefix. Each one-argument overload forwards to the two-argument form with an empty
 * logger name. Because everything passes through Unity's log, UnityConsoleAppender also receives
 * these messages once a console is set.
 */
namespace Lorrorio.Unity.Debugger.Logging
{
    using UnityEngine;

    public static class DebuggerLogging
    {
        private const string _kDefaultLogger = "Debugger";

        public static void LogInfo(string message)
        {
            LogInfo(string.Empty, message);
        }

        public static void LogInfo(string logger, string message)
        {
            Debug.Log(message);
        }

        public static void LogWarn(string message)
        {
            LogWarn(string.Empty, message);
        }

        public static void LogWarn(string logger, string message)
        {
            Debug.LogWarning(message);
        }

        public static void LogError(string message)
        {
            LogError(string.Empty, message);
        }

        public static void LogError(string logger, string message)
        {
            Debug.LogError(message);
        }

        public static void LogCmdIn(string message)
        {
            LogCmdIn(string.Empty, message);
        }

        public static void LogCmdIn(string logger, string message)
        {
            // For example, a message "help" is logged at info level as "[CMD-IN] help".
            Debug.Log("[CMD-IN] " + message);
        }

        public static void LogCmdOut(string message)
        {
            LogCmdOut(string.Empty, message);
        }

        public static void LogCmdOut(string logger, string message)
        {
            Debug.Log("[CMD-OUT] " + message);
        }
    }
}
