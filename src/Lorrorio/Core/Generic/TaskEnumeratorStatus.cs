/*
 * Instances come only from the shared Active, CreateSuccess and CreateError, because the
 * constructor is private. Data holds default(T) except on success.
 */
namespace Lorrorio.Core.Generic
{
    /// <summary>
    /// A task status that carries the task's result on success.
    /// </summary>
    public class TaskEnumeratorStatus<T> : Lorrorio.Core.TaskEnumeratorStatus
    {
        /// <summary>
        /// Hides the base Active so that the typed class has its own active status.
        /// </summary>
        public static new readonly TaskEnumeratorStatus<T> Active = new TaskEnumeratorStatus<T>(true, null, default(T));

        private TaskEnumeratorStatus(bool active, string error, T data) : base(active, error)
        {
            Data = data;
        }

        public T Data { get; private set; }

        public static TaskEnumeratorStatus<T> CreateSuccess(T data)
        {
            return new TaskEnumeratorStatus<T>(false, null, data);
        }

        public static new TaskEnumeratorStatus<T> CreateError(string error)
        {
            // A null message becomes the empty string, so the status still reads as an error.
            return new TaskEnumeratorStatus<T>(false, error ?? string.Empty, default(T));
        }
    }
}
