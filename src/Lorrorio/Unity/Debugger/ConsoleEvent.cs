namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// One console line: the message, its stack trace and its kind.
    /// </summary>
    public class ConsoleEvent
    {
        public ConsoleEvent(string message, string stackTrace, ConsoleEventType type)
        {
            Message = message ?? string.Empty;
            StackTrace = stackTrace;
            Type = type;
        }

        public string Message { get; private set; }
        public string StackTrace { get; private set; }
        public ConsoleEventType Type { get; private set; }
        public bool ShowStackTrace { get; set; }

        /// <summary>
        /// The message's first line.
        /// </summary>
        public string MessageShort
        {
            get { return Message.Split('\n')[0]; }
        }
    }
}
