/*
 * Lets an enumerator of typed task statuses be wrapped in a TaskEnumerator<T> with a chained call.
 */
using System.Collections.Generic;

namespace Lorrorio.Core.Generic
{
    public static class TaskEnumeratorExtensions
    {
        public static TaskEnumerator<T> ToTaskEnumerator<T>(this IEnumerator<TaskEnumeratorStatus<T>> self)
        {
            return new TaskEnumerator<T>(self);
        }
    }
}
