/*
 * Extension methods that group status-yielding enumerators into Parallel or Sequence combinators
 * and wrap the result as a TaskEnumerator. ToParallel and ToSequence take any number of
 * enumerators, while And and Then build a group of exactly two.
 */
using System.Collections;
using System.Collections.Generic;

namespace Lorrorio.Core {
    public static class TaskEnumeratorExtensions {

		public static TaskEnumerator ToParallel(this IEnumerable<IEnumerator<ITaskEnumeratorStatus>> self) {
			return new Parallel(self).ToTaskEnumerator();
		}

		public static TaskEnumerator And(this IEnumerator<ITaskEnumeratorStatus> self, IEnumerator<ITaskEnumeratorStatus> other) {
			return new Parallel(new [] { self, other }).ToTaskEnumerator();
		}

		public static TaskEnumerator ToSequence(this IEnumerable<IEnumerator<ITaskEnumeratorStatus>> self) {
			return new Sequence(self).ToTaskEnumerator();
		}

		public static TaskEnumerator Then(this IEnumerator<ITaskEnumeratorStatus> self, IEnumerator<ITaskEnumeratorStatus> other) {
			return new Sequence(new []{ self, other}).ToTaskEnumerator();
		}

		/// <summary>
		/// Every other method here ends by calling this to wrap its combinator through
		/// TaskEnumerator.Create.
		/// </summary>
		public static TaskEnumerator ToTaskEnumerator(this IEnumerator<ITaskEnumeratorStatus> self) {
			return TaskEnumerator.Create(self);
		}
    }
}
