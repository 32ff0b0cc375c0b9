using System.Collections;
using UnityEngine;

namespace Lorrorio.Core
{
    /// <summary>
    /// Common base of the framework's and game's behaviours. AddBlocking starts a coroutine that the
    /// next Wait runs to its end, together with the others added before it.
    /// </summary>
    public class CoreMonoBehaviour : MonoBehaviour
    {
        private CoreTaskGroup _blocking = new CoreTaskGroup();

        protected void AddBlocking(IEnumerator task)
        {
            _blocking.AddTask(task);
        }

        /// <summary>
        /// Runs the blocking tasks to their end. With yieldFrame a frame passes even when none is left.
        /// </summary>
        protected IEnumerator Wait(bool yieldFrame = true)
        {
            CoreTaskGroup group = _blocking;
            _blocking = new CoreTaskGroup();
            if (yieldFrame)
            {
                yield return null;
            }
            yield return group.Wait();
        }
    }
}
