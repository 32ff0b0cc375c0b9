/*
 * Stores a delegate and, on each GetTaskEnumerator call, invokes it again to get an enumerator
 * that it wraps in a new TaskEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Lorrorio.Core {
    public class TaskEnumeratorFactory : ITaskEnumeratorFactory {
		private readonly Func<IEnumerator<ITaskEnumeratorStatus>> _getRequest;

		/// <summary>
		/// Private, so instances come only from CreateFactory, which returns the interface type.
		/// </summary>
		private TaskEnumeratorFactory(Func<IEnumerator<ITaskEnumeratorStatus>> getRequest) {
			_getRequest = getRequest;
		}

		public static ITaskEnumeratorFactory CreateFactory(Func<IEnumerator<ITaskEnumeratorStatus>> getRequest) {
			return new TaskEnumeratorFactory(getRequest);
		}

		public TaskEnumerator GetTaskEnumerator() {
			// Uses the TaskEnumerator constructor directly, not TaskEnumerator.Create as the
			// extension methods do.
			return new TaskEnumerator(_getRequest.Invoke());
		}
    }
}
