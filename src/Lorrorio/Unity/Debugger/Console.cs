using System.Collections.Generic;

namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// Keeps the log lines that the debug console shows, and which kinds it shows.
    /// </summary>
    public class Console : IConsole
    {
        private readonly List<ConsoleEvent> _events = new List<ConsoleEvent>();

        public Console()
        {
            EventTypeFilter = ConsoleEventType.All;
        }

        public IList<ConsoleEvent> Events { get { return _events; } }

        public ConsoleEventType EventTypeFilter { get; set; }

        public void Log(string message)
        {
            Log(new ConsoleEvent(message, string.Empty, ConsoleEventType.Info));
        }

        public void Log(ConsoleEvent consoleEvent)
        {
            _events.Add(consoleEvent);
        }

        public void Clear()
        {
            _events.Clear();
        }
    }
}
