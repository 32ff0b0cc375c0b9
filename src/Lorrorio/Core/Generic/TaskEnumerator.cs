using System.Collections.Generic;

namespace Lorrorio.Core.Generic
{
    public class TaskEnumerator<T> : Lorrorio.Core.TaskEnumerator
    {
        public TaskEnumerator(IEnumerator<TaskEnumeratorStatus<T>> enumerator) : base(enumerator)
        {
        }

        /// <summary>
        /// The result of the last status, default until the task succeeds.
        /// </summary>
        public T Data
        {
            get
            {
                var status = Status as TaskEnumeratorStatus<T>;
                return status != null ? status.Data : default(T);
            }
        }
    }
}
