using System;
using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// Kinds of console lines; flags, so a filter can hold several.
    /// </summary>
    [Flags]
    public enum ConsoleEventType
    {
        None = 0,
        Info = 1,
        Warning = 2,
        Error = 4,
        Exception = 8,
        Assert = 16,
        All = Info | Warning | Error | Exception | Assert,
    }

    public static class ConsoleEventTypeExtensions
    {
        public static Color GetColor(this ConsoleEventType type)
        {
            switch (type)
            {
                case ConsoleEventType.Warning: return Color.yellow;
                case ConsoleEventType.Error:
                case ConsoleEventType.Exception:
                case ConsoleEventType.Assert: return Color.red;
                default: return Color.white;
            }
        }

        public static string GetPrefix(this ConsoleEventType type)
        {
            return "[" + type + "]";
        }

        /// <summary>
        /// Errors, exceptions and asserts carry a stack trace that can be opened.
        /// </summary>
        public static bool CanShowStackTrace(this ConsoleEventType type)
        {
            return (type & (ConsoleEventType.Error | ConsoleEventType.Exception | ConsoleEventType.Assert)) != 0;
        }
    }
}
