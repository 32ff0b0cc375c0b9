using System.Collections;
using UnityEngine;

namespace Lorrorio.Core
{
    /// <summary>
    /// Runs the coroutines of Task on one hidden object, with pause, stop and a finished event.
    /// </summary>
    public class TaskManager : MonoBehaviour
    {
        public class TaskState
        {
            public delegate void FinishedHandler(bool manual);
            public event FinishedHandler Finished;

            private readonly IEnumerator _coroutine;
            private bool _stopped;

            public TaskState(IEnumerator coroutine)
            {
                _coroutine = coroutine;
            }

            public bool Running { get; private set; }
            public bool Paused { get; private set; }

            public void Pause()
            {
                Paused = true;
            }

            public void Unpause()
            {
                Paused = false;
            }

            public void Start()
            {
                Running = true;
                _singleton.StartCoroutine(CallWrapper());
            }

            public void Stop()
            {
                _stopped = true;
                Running = false;
            }

            private IEnumerator CallWrapper()
            {
                yield return null;
                while (Running)
                {
                    if (Paused)
                    {
                        yield return null;
                    }
                    else if (_coroutine != null && _coroutine.MoveNext())
                    {
                        yield return _coroutine.Current;
                    }
                    else
                    {
                        Running = false;
                    }
                }
                var handler = Finished;
                if (handler != null)
                {
                    handler(_stopped);
                }
            }
        }

        private static TaskManager _singleton;

        public static TaskState CreateTask(IEnumerator coroutine)
        {
            if (_singleton == null)
            {
                var go = new GameObject("TaskManager");
                _singleton = go.AddComponent<TaskManager>();
            }
            return new TaskState(coroutine);
        }
    }
}
