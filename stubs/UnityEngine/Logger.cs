// Stand-in for Unity's UnityEngine.Logger (not the engine): writes through Debug.
namespace UnityEngine
{
    public class Logger : ILogger
    {
        internal static readonly Logger s_Default = new Logger();
        public void Log(LogType logType, object message) { Debug.Write(logType, System.Convert.ToString(message), ""); }
        public void LogFormat(LogType logType, string format, params object[] args) { Log(logType, string.Format(format, args)); }
    }
}
