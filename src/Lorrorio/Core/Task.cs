/*
 * Wraps a TaskManager.TaskState created for a coroutine, forwarding start, stop and pause calls to
 * it and re-raising its Finished event to this object's subscribers.
 */
using System.Collections;

namespace Lorrorio.Core {
	public class Task {
		TaskManager.TaskState _task;

		/// <summary>
		/// Subscribes to Finished before starting; with autoStart false, the caller must call
		/// Start.
		/// </summary>
		public Task(IEnumerator coroutine, bool autoStart = true) {
			this._task = TaskManager.CreateTask(coroutine);
			this._task.Finished += this.TaskFinished;

			if(autoStart) {
				Start();
			}
		}

		public delegate void FinishedHandler(bool manual);
		public event FinishedHandler Finished;

		public bool Running { get { return this._task.Running; } }
		public bool Paused { get { return this._task.Paused; } }

		public void Start() {
			this._task.Start();
		}

		public void Stop() {
			this._task.Stop();
		}

		public void Pause() {
			this._task.Pause();
		}

		public void Unpause() {
			this._task.Unpause();
		}

		void TaskFinished(bool manual) {
			// Copies the event to a local so an unsubscribe between the check and the call can't
			// invoke null.
			FinishedHandler handler = this.Finished;
			
			if(handler != null) {
				handler(manual);
			}
		}
	}
}
