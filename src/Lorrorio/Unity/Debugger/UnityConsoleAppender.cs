/*
 * Bridges Unity's log callback to the debugger console. The static constructor subscribes to
 * Application.logMessageReceived the first time the class is touched. Each message is then wrapped
 * with its stack trace and a mapped event type and passed to the console set by SetConsole.
 * Messages that arrive while no console is set are dropped.
 */
namespace Lorrorio.Unity.Debugger
{
    using UnityEngine;

    public static class UnityConsoleAppender
    {
        static UnityConsoleAppender()
        {
            Application.logMessageReceived += MesageReceived;
        }

        private static IConsole _console;

        public static void SetConsole(IConsole console)
        {
            // A later call replaces the earlier console, and the attach notice goes only to the
            // new one.
            _console = console;
            _console.Log(@"UnityConsoleAppender attached");
        }

        private static void MesageReceived(string message, string stackTrace, LogType type)
        {
            if (_console != null)
            {
                _console.Log(new ConsoleEvent(message, stackTrace, MapEventType(type)));
            }
        }

        private static ConsoleEventType MapEventType(LogType logType)
        {
            switch (logType)
            {
                case LogType.Assert:
                    return ConsoleEventType.Assert;
                case LogType.Error:
                    return ConsoleEventType.Error;
                case LogType.Exception:
                    return ConsoleEventType.Exception;
                case LogType.Log:
                    return ConsoleEventType.Info;
                case LogType.Warning:
                    return ConsoleEventType.Warning;
                // Any other LogType value maps to None.
                default:
                    return ConsoleEventType.None;
            }
        }
    }
}
