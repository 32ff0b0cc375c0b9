// Stand-in for Unity's UnityEngine.ILogger (not the engine): the logger behind Debug.logger.
namespace UnityEngine
{
    public interface ILogger
    {
        void Log(LogType logType, object message);
        void LogFormat(LogType logType, string format, params object[] args);
    }
}
