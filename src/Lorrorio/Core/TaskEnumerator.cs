using System;
using System.Collections;
using System.Collections.Generic;

namespace Lorrorio.Core
{
    /// <summary>
    /// Runs a status enumerator as a coroutine, one step a frame, and ends once a step reports
    /// success or an error; Status keeps the last one.
    /// </summary>
    public class TaskEnumerator : IEnumerator
    {
        private readonly IEnumerator<ITaskEnumeratorStatus> _enumerator;

        public TaskEnumerator(IEnumerator<ITaskEnumeratorStatus> enumerator)
        {
            _enumerator = enumerator;
        }

        public static TaskEnumerator Create(IEnumerator<ITaskEnumeratorStatus> enumerator)
        {
            return new TaskEnumerator(enumerator);
        }

        public ITaskEnumeratorStatus Status { get; private set; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            if ((Status != null && !Status.IsActive) || !_enumerator.MoveNext())
            {
                return false;
            }
            Status = _enumerator.Current;
            return true;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
}
