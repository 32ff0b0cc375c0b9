// Replacement for the community TaskManager script that Lorrorio.Core.Task wraps: coroutines run on one
// hidden TaskManager object, which can be paused, unpaused and stopped, and tell when they finish.
using System.Collections;
using UnityEngine;

public class TaskManager : MonoBehaviour
{
	public class TaskState
	{
		public delegate void FinishedHandler(bool manual);

		public event FinishedHandler Finished;

		private readonly IEnumerator coroutine;
		private bool running;
		private bool paused;
		private bool stopped;

		public TaskState(IEnumerator c)
		{
			coroutine = c;
		}

		public bool Running { get { return running; } }
		public bool Paused { get { return paused; } }

		public void Pause() { paused = true; }
		public void Unpause() { paused = false; }

		public void Start()
		{
			running = true;
			singleton.StartCoroutine(CallWrapper());
		}

		public void Stop()
		{
			stopped = true;
			running = false;
		}

		private IEnumerator CallWrapper()
		{
			yield return null;
			IEnumerator e = coroutine;
			while (running)
			{
				if (paused)
				{
					yield return null;
				}
				else if (e != null && e.MoveNext())
				{
					yield return e.Current;
				}
				else
				{
					running = false;
				}
			}
			FinishedHandler handler = Finished;
			if (handler != null)
			{
				handler(stopped);
			}
		}
	}

	private static TaskManager singleton;

	public static TaskState CreateTask(IEnumerator coroutine)
	{
		if (singleton == null)
		{
			singleton = new GameObject("TaskManager").AddComponent<TaskManager>();
		}
		return new TaskState(coroutine);
	}
}
