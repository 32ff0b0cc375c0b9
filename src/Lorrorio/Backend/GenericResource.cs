/*
 * Holds one asynchronous result, either a value or an error, and a single callback that runs once
 * the result is set. OnReady replaces any earlier callback and runs it at once if the result
 * already exists. Each fulfilment runs the stored callback and then clears it, so it runs at most
 * once.
 */
using System;

namespace Lorrorio.Backend
{
    public class GenericResource<T>
    {
        private T _resource;
        private GenericResourceError _error;
        private bool _fulfilled;
        private Action _callback;

        public GenericResource()
        {
            _error = GenericResourceError.None;
        }

        public T Resource { get { return _resource; } }

        public GenericResourceError Error { get { return _error; } }

        public void OnReady(Action callback)
        {
            _callback = callback;
            if (this._fulfilled)
            {
                InvokeCallback();
            }
        }

        private void InvokeCallback()
        {
            if (_callback != null)
            {
                _callback();
                _callback = null;
            }
        }

        public void FulfillPromise(T resource)
        {
            _fulfilled = true;
            _resource = resource;
            InvokeCallback();
        }

        /// <summary>
        /// None is rejected because Error starts as None, so that value could not be told apart
        /// from no error; the description only goes to the log.
        /// </summary>
        public void FulfillError(GenericResourceError error, string description = "")
        {
            if (error == GenericResourceError.None)
            {
                throw new ArgumentException("Can't fulfill a promise with a none error.");
            }

            _fulfilled = true;
            _error = error;
            UnityEngine.Debug.Log("GenericResource | " + error + " " + description);
            InvokeCallback();
        }

    }
}
