/*
 * Two composite enumerators drive groups of child task enumerators from one MoveNext loop.
 * Parallel steps every unfinished child once per call and drops each one that reports it is done,
 * while Sequence steps only the head of a queue and moves to the next child when the head
 * finishes. Both report Active through Current while any child remains and Success once none do,
 * without reading the children's own Current values, and neither supports Reset.
 */
using System;
using System.Collections.Generic;

namespace Lorrorio.Core
{
	public class Parallel : IEnumerator<ITaskEnumeratorStatus>
	{
		private IList<IEnumerator<ITaskEnumeratorStatus>> _tasks;

		public Parallel(IEnumerable<IEnumerator<ITaskEnumeratorStatus>> tasks)
		{
			_tasks = new List<IEnumerator<ITaskEnumeratorStatus>>(tasks);
		}

		public Parallel(params IEnumerator<ITaskEnumeratorStatus>[] tasks)
		{
			_tasks = new List<IEnumerator<ITaskEnumeratorStatus>>(tasks);
		}

		public ITaskEnumeratorStatus Current
		{
			get
			{
				return _tasks.Count > 0 ? TaskEnumeratorStatus.Active : TaskEnumeratorStatus.Success;
			}
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		/// <summary>
		/// Each call advances every remaining child once, in list order, and returns false once the
		/// list is empty, which includes an empty list on the first call.
		/// </summary>
		public bool MoveNext()
		{
			for (int i = 0; i < _tasks.Count; i++)
			{
				var task = _tasks[i];

				bool bNext = task.MoveNext ();

				// If the current enumerator has gone through all all its steps 
				if (!bNext)
				{
					// Remove the enumerator from the list
					_tasks.RemoveAt(i);
					// Step back so the child that shifted into slot i is not skipped: with A, B, C
					// and B finishing at i = 1, C moves to index 1 and is advanced next.
					i--;
				}
			}

			return _tasks.Count > 0;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{

		}
	}

	public class Sequence : IEnumerator<ITaskEnumeratorStatus>
	{
		private Queue<IEnumerator<ITaskEnumeratorStatus>> _tasks;

		public Sequence(IEnumerable<IEnumerator<ITaskEnumeratorStatus>> tasks)
		{
			_tasks = new Queue<IEnumerator<ITaskEnumeratorStatus>>(tasks);
		}

		public Sequence(params IEnumerator<ITaskEnumeratorStatus>[] tasks)
		{
			_tasks = new Queue<IEnumerator<ITaskEnumeratorStatus>>(tasks);
		}

		public ITaskEnumeratorStatus Current
		{
			get
			{
				return _tasks.Count > 0 ? TaskEnumeratorStatus.Active : TaskEnumeratorStatus.Success;
			}
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public bool MoveNext()
		{
			bool bNext = false;

			if (_tasks.Count == 0)
			{
				return false;
			}

			// A finished head is dequeued and the next child is stepped in the same call, so with
			// [A, B] and A ending, B's first step runs now and the call returns true.
			do
			{
				var task = _tasks.Peek();

				bNext = task.MoveNext();

				// If the current enumerator has gone through all all its steps 
				if (!bNext)
				{
					// Remove the enumerator from the list
					_tasks.Dequeue();
				}

			} while (!bNext && _tasks.Count > 0);

			return _tasks.Count > 0;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{

		}
	}
}
