/*
 * Implements a promise that can be fulfilled, failed or cancelled, used to chain asset bundle
 * loads. A handler added after its matching outcome runs at once; otherwise it waits in an event.
 * Each outcome raises its event and then clears all three, so a handler runs at most once. The
 * one-parameter form fixes the error type to string.
 */
using System;

namespace Lorrorio.Unity.AssetBundleManager.Promises
{
    /// <summary>
    /// A promise whose failure reason is a string message.
    /// </summary>
    public class GenericPromise<TPromise> : GenericPromise<TPromise, string>
    {
    }

    public class GenericPromise<TPromise, TError>
    {
        public TPromise Payload { get; private set; }
        public TError Error { get; private set; }

        public bool FulFilled { get; private set; }
        public bool IsDone { get; private set; }
        public bool Cancelled { get; private set; }

        private event Action OnCancelPromise;
        private event Action<TPromise> OnPromiseFulfilled;
        private event Action<TError> OnPromiseFailed;

        /// <summary>
        /// On a promise that is already cancelled the handler runs immediately; on one that was
        /// fulfilled or failed it is stored and fires only if Cancel is called later.
        /// </summary>
        public GenericPromise<TPromise, TError> AddCancel(Action onCancel)
        {
            if (IsDone && Cancelled)
            {
                onCancel();
            }
            else
            {
                OnCancelPromise += onCancel;
            }
            return this;
        }

        public GenericPromise<TPromise, TError> RemoveCancel(Action onCancel)
        {
            OnCancelPromise -= onCancel;
            return this;
        }

        public GenericPromise<TPromise, TError> AddFulfilled(Action<TPromise> onFulfilled)
        {
            if (IsDone && FulFilled)
            {
                onFulfilled(Payload);
            }
            else
            {
                OnPromiseFulfilled += onFulfilled;
            }
            return this;
        }

        public GenericPromise<TPromise, TError> RemoveFulfilled(Action<TPromise> onFulfilled)
        {
            OnPromiseFulfilled -= onFulfilled;
            return this;
        }

        /// <summary>
        /// A promise counts as failed when it is done but neither cancelled nor fulfilled, so a
        /// late handler then receives the stored Error at once.
        /// </summary>
        public GenericPromise<TPromise, TError> AddFailed(Action<TError> onFailed)
        {
            if (IsDone && !Cancelled && !FulFilled)
            {
                onFailed(Error);
            }
            else
            {
                OnPromiseFailed += onFailed;
            }
            return this;
        }

        public GenericPromise<TPromise, TError> RemoveFailed(Action<TError> onFailed)
        {
            OnPromiseFailed -= onFailed;
            return this;
        }

        /// <summary>
        /// The payload and flags are set before the handlers run, so a handler that adds another
        /// fulfilled callback gets it invoked immediately.
        /// </summary>
        public void FulfilPromise(TPromise value)
        {
            Payload = value;
            FulFilled = true;
            IsDone = true;

            if (OnPromiseFulfilled != null)
            {
                OnPromiseFulfilled(value);
            }

            InternalDispose();
        }

        /// <summary>
        /// FulFilled and Cancelled stay false, which is how AddFailed recognises a failed promise.
        /// </summary>
        public void FailPromise(TError reason)
        {
            IsDone = true;
            Error = reason;

            if (OnPromiseFailed != null)
            {
                OnPromiseFailed(reason);
            }

            InternalDispose();
        }

        public void Cancel()
        {
            Cancelled = true;
            IsDone = true;

            if (OnCancelPromise != null)
                OnCancelPromise();

            InternalDispose();
        }

        private void InternalDispose()
        {
            OnCancelPromise = null;
            OnPromiseFulfilled = null;
            OnPromiseFailed = null;
        }
    }
}
