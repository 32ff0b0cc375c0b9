/*
 * Describes the state a running task reports: active, succeeded or failed, with progress that can
 * be set in a chained call.
 */
namespace Lorrorio.Core
{
    public interface ITaskEnumeratorStatus
    {
        bool IsActive { get; }
        bool IsSuccess { get; }
        bool IsError { get; }
        string Error { get; }
        ITaskEnumeratorStatus SetProgress(float progress);
    }
}
