using System.Collections;
using System.Collections.Generic;

namespace Lorrorio.Core
{
    /// <summary>
    /// Tasks started side by side: each takes its first step when added, and Wait runs the ones
    /// with work left until all are done.
    /// </summary>
    public class CoreTaskGroup
    {
        private readonly List<CoreTask> _tasks = new List<CoreTask>();

        public void AddTask(IEnumerator task)
        {
            var coreTask = CoreTask.Wrap(task);
            if (coreTask.Prime())
            {
                _tasks.Add(coreTask);
            }
        }

        public bool ShouldWait()
        {
            return _tasks.Exists(x => !x.Done);
        }

        public IEnumerator Wait()
        {
            foreach (var task in _tasks)
            {
                if (!task.Done)
                {
                    CoroutineHelper.Instance.StartCoroutine(task);
                }
            }
            while (ShouldWait())
            {
                yield return null;
            }
        }
    }
}
