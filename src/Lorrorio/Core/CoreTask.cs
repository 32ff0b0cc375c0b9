using System.Collections;

namespace Lorrorio.Core
{
    /// <summary>
    /// Wraps an enumerator so it can be stepped once up front (Prime) and then run as a coroutine
    /// or stepped by hand; Done turns true when the wrapped enumerator ends or Stop is called.
    /// </summary>
    public class CoreTask : IEnumerator
    {
        private readonly IEnumerator _enumerator;
        private object _current;
        private bool _primed;

        private CoreTask(IEnumerator enumerator)
        {
            _enumerator = enumerator;
            Done = enumerator == null;
        }

        public static CoreTask Wrap(IEnumerator enumerator)
        {
            return new CoreTask(enumerator);
        }

        public bool Done { get; private set; }

        /// <summary>
        /// False when there is nothing to run.
        /// </summary>
        public bool IsValid()
        {
            return _enumerator != null;
        }

        public object Current { get { return _current; } }

        /// <summary>
        /// Takes the first step now; true when the task has work left. The step's value is handed
        /// out by the next MoveNext instead of taking another step.
        /// </summary>
        public bool Prime()
        {
            if (!_primed && !Done)
            {
                Step();
                _primed = !Done;
            }
            return !Done;
        }

        public bool MoveNext()
        {
            if (Done) return false;
            if (_primed)
            {
                _primed = false;
                return true;
            }
            Step();
            return !Done;
        }

        public void Stop()
        {
            Done = true;
            _primed = false;
            _current = null;
        }

        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        private void Step()
        {
            if (_enumerator.MoveNext())
            {
                _current = _enumerator.Current;
            }
            else
            {
                // Finished: Current keeps the last value, which the caller reads once Done.
                Done = true;
                _primed = false;
            }
        }
    }
}
