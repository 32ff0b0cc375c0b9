/*
 * Adapts a flow's status stream into an IEnumerator that Unity's StartCoroutine can drive.
 * MoveNext starts a run whenever the flow is idle or has ended, steps wait tasks, and passes frame
 * waits out through Current. It returns false when a run breaks or an exception occurs. In locking
 * mode an exposed value of type T pauses the flow until Release is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    public interface IFlowEnumerator : IEnumerator { }
    public class FlowEnumerator<T> : IFlowEnumerator where T : class
    {
        private readonly IEnumerator<FlowExecutionStatus> _enumerator;
        private readonly bool _lockOnExpose;
        private object _current;
        /// <summary>
        /// Holds the value that paused a locking enumerator; while it is set, MoveNext does not
        /// advance the flow.
        /// </summary>
        private T _lock;
        private readonly string _name;

        public FlowEnumerator(IEnumerator<FlowExecutionStatus> enumerator, string name, bool lockOnExpose = false)
        {
            _enumerator = enumerator;
            _lockOnExpose = lockOnExpose;
            _name = name;
        }
        public bool MoveNext()
        {
            // While locked, MoveNext reports the enumerator as still running and leaves Current on
            // the locked value.
            if (_lockOnExpose && _lock != null) return true;
            while (true)
            {
                // On the first call, or after a Break or Restart, the flow is advanced to its
                // Ready point to begin a new run, and any lock is dropped.
                if (IsResetable()) Reset();
                // A wait task carried over from the previous call is finished before the flow is
                // stepped further.
                if (_enumerator.Current != null && _enumerator.Current.IsWait && !_enumerator.Current.Wait.Done)
                {
                    _enumerator.Current.Wait.MoveNext();
                    _current = _enumerator.Current.Wait.Current;
                    if (!_enumerator.Current.Wait.Done) return true;
                }

                var done = false;
                try
                {
                    done = !_enumerator.MoveNext();
                    // Running out, or yielding a null status, is treated as an error. The catch
                    // logs it with the enumerator's name and stops the coroutine by returning
                    // false.
                    if (done || _enumerator.Current == null) throw new Exception("done: " + done + " _enumerator.Current: " + _enumerator.Current);
                    _current = _enumerator.Current.Current;
                    
                }
                catch (Exception e)
                {
                    Debug.LogError(_name + " " +  e);
                    return false;
                }
                if (_enumerator.Current.IsWait)
                {
                    _enumerator.Current.Wait.MoveNext();
                    _current = _enumerator.Current.Wait.Current;
                    // A task that completes on its first step costs no frame, and the loop moves
                    // on to the next flow status.
                    if (_enumerator.Current.Wait.Done) continue;                   
                    return true;
                }

                // Current holds the value for Unity to yield, such as null for one frame or an
                // AsyncOperation.
                if (_enumerator.Current.IsWaitFrame) return true;

                if (_enumerator.Current.IsReturn)
                {
                    // When not locking, or when the exposed value is not a T, the value is skipped
                    // and the flow keeps running within this same call.
                    if (_lockOnExpose)
                    {
                        _lock = _current as T;
                        if (_lock != null) return true;
                    }
                    continue;
                }
                // The coroutine yields one frame with Current null, and the next call sees Restart
                // and begins a fresh run.
                if (_enumerator.Current.IsRestart) return true;
                // A Break ends the coroutine; calling MoveNext later would start a new run.
                return false;
            }
        }

        public void Reset()
        {
            _lock = null;
            _enumerator.MoveNext();
        }

        public bool IsResetable()
        {
            return _enumerator.Current == null || _enumerator.Current.IsBreak || _enumerator.Current.IsRestart;
        }

        public object Current { get { return _current; } }
        /// <summary>
        /// Release returns the locked value and unlocks, so the next MoveNext resumes the flow
        /// after its exposed value.
        /// </summary>
        public T Release()
        {
            var result = _lock;
            _lock = null;
            return result;
        }
    }
    /// <summary>
    /// The flow reuses one instance for every step. Each setter clears all fields first, so no
    /// value or task from the previous state remains.
    /// </summary>
    public sealed class FlowExecutionStatus
    {
        private StateType _type;
        private object _current;
        private Lorrorio.Core.CoreTask _wait;
        public StateType Type { get { return _type; } }
        public object Current { get { return _current; } }
        public bool IsBreak { get { return _type == StateType.Break; } }
        public bool IsReturn { get { return _type == StateType.Return; } }
        public bool IsReady { get { return _type == StateType.Ready; } }
        public bool IsWait { get { return _type == StateType.Wait; } }
        public bool IsWaitFrame { get { return _type == StateType.WaitFrame; } }
        public bool IsRestart { get { return _type == StateType.Restart; } }
        public Lorrorio.Core.CoreTask Wait { get { return _wait; } }
        public FlowExecutionStatus SetWaitFrame(object current = null)
        {
            Reset();
            _current = current;
            _type = StateType.WaitFrame;
            return this;
        }
        /// <summary>
        /// Unity waits on the operation when the coroutine yields it as Current.
        /// </summary>
        public FlowExecutionStatus SetWaitAsyncOperation(AsyncOperation current)
        {
            return SetWaitFrame(current);
        }
        public FlowExecutionStatus SetWaitCoroutine(Coroutine current)
        {
            return SetWaitFrame(current);
        }
        public FlowExecutionStatus SetWait(IEnumerator wait)
        {
            Reset();
            _wait = Core.CoreTask.Wrap(wait);
            _type = StateType.Wait;
            return this;
        }

        IEnumerator AsyncOperationWait(AsyncOperation asyncOperation)
        {
            while (!asyncOperation.isDone) yield return null;
        }
        public FlowExecutionStatus SetReturn(object t)
        {
            Reset();
            _type = StateType.Return;
            _current = t;
            return this;
        }

        public FlowExecutionStatus SetBreak()
        {
            Reset();
            _type = StateType.Break;
            return this;
        }

        public FlowExecutionStatus SetRestart()
        {
            Reset();
            _type = StateType.Restart;
            return this;
        }

        public FlowExecutionStatus SetReady()
        {
            Reset();
            _type = StateType.Ready;
            return this;
        }

        public void Reset()
        {
            _type = StateType.None;
            _current = null;
            _wait = null;
        }
        public override string ToString()
	    {
		    return string.Format("T:{0} C:{1}", _type, _current);
	    }
        public enum StateType
        {
            None = -1,
            Ready,
            Wait,
            WaitFrame,
            Return,
            Restart,
            Break,
        }
    }
    public static class FlowHelper
    {
        /// <summary>
        /// ReferenceEquals ignores UnityEngine.Object's overloaded ==, so a destroyed Unity object
        /// still counts as non-null here.
        /// </summary>
        public static bool IsObjectNull(object obj)
        {
            return ReferenceEquals(obj, null);
        }
    }
}
