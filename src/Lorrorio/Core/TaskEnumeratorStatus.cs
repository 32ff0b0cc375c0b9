/*
 * The constructor fixes IsActive and Error for good: a status is active when IsActive is true,
 * succeeded when it is not active and Error is null, and failed whenever Error is non-null, an
 * empty string included. Only Progress changes later.
 */
namespace Lorrorio.Core
{
    /// <summary>
    /// What a task enumerator yields: Active while it works (with an optional progress), then
    /// Success or an error message.
    /// </summary>
    public class TaskEnumeratorStatus : ITaskEnumeratorStatus
    {
        public static readonly TaskEnumeratorStatus Active = new TaskEnumeratorStatus(true, null);
        public static readonly TaskEnumeratorStatus Success = new TaskEnumeratorStatus(false, null);

        protected TaskEnumeratorStatus(bool active, string error)
        {
            IsActive = active;
            Error = error;
        }

        public bool IsActive { get; private set; }
        public bool IsSuccess { get { return !IsActive && Error == null; } }
        public bool IsError { get { return Error != null; } }
        public string Error { get; private set; }
        public float Progress { get; private set; }

        public static TaskEnumeratorStatus CreateActive()
        {
            return new TaskEnumeratorStatus(true, null);
        }

        public static TaskEnumeratorStatus CreateError(string error)
        {
            // Null becomes the empty string, because a null Error would read as success.
            return new TaskEnumeratorStatus(false, error ?? string.Empty);
        }

        /// <summary>
        /// Changes this instance and returns it; on the shared Active, every holder sees the new
        /// progress.
        /// </summary>
        public ITaskEnumeratorStatus SetProgress(float progress)
        {
            Progress = progress;
            return this;
        }
    }
}
