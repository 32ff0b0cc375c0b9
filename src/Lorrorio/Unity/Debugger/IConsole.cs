/*
 * A console's events, their type filter, and the calls that log or clear them.
 */
using System.Collections.Generic;

namespace Lorrorio.Unity.Debugger
{
    public interface IConsole
    {
        IList<ConsoleEvent> Events { get; }
        ConsoleEventType EventTypeFilter { get; set; }
        void Log(string message);
        void Log(ConsoleEvent consoleEvent);
        void Clear();
    }
}
