/*
 * Tracks a one-shot outcome (fulfilled, failed or cancelled) and runs the callbacks registered for
 * the outcome that happens. The Add methods subscribe handlers and return the promise so calls can
 * be chained. If the promise has already ended with the matching outcome, the handler runs at once
 * instead of being stored. Each settle method sets the flags, fires its own event and then clears
 * all three events.
 */
using System;

namespace Promises
{
    public class Promise
    {
        public Promise()
        {
        }

        private event Action OnCancelPromise;
        private event Action OnPromiseFulfilled;
        private event Action OnPromiseFailed;

        /// <summary>
        /// A failed promise is one with IsDone set while FulFilled and Cancelled both stay false;
        /// there is no separate failed flag.
        /// </summary>
        public bool FulFilled { get; private set; }
        public bool IsDone { get; private set; }
        public bool Cancelled { get; private set; }

        public Promise AddCancel(Action onCancel)
        {
            if (IsDone == true && Cancelled == true)
            {
                onCancel.Invoke();
            }
            else
            {
                OnCancelPromise += onCancel;
            }
            return this;
        }

        public Promise RemoveCancel(Action onCancel)
        {
            OnCancelPromise -= onCancel;
            return this;
        }

        public Promise AddFulfilled(Action onFulfilled)
        {
            if (IsDone == true && FulFilled == true)
            {
                onFulfilled.Invoke();
            }
            else
            {
                OnPromiseFulfilled += onFulfilled;
            }
            return this;
        }

        public Promise RemoveFulfilled(Action onFulfilled)
        {
            OnPromiseFulfilled -= onFulfilled;
            return this;
        }

        /// <summary>
        /// Failure is inferred from IsDone with neither other flag set, so a handler added after
        /// completion runs immediately only in that case.
        /// </summary>
        public Promise AddFailed(Action onFailed)
        {
            if (IsDone == true && Cancelled == false && FulFilled == false)
            {
                onFailed.Invoke();
            }
            else
            {
                OnPromiseFailed += onFailed;
            }
            return this;
        }

        public Promise RemoveFailed(Action onFailed)
        {
            OnPromiseFailed -= onFailed;
            return this;
        }

        public void FulfilPromise()
        {
            FulFilled = true;
            IsDone = true;

            if (OnPromiseFulfilled != null)
            {
                OnPromiseFulfilled.Invoke();
            }

            // Clearing the events releases every stored handler, including those for outcomes that
            // did not happen, so none fires from a later settle call.
            InternalDispose();
        }

        public void FailPromise()
        {
            IsDone = true;

            if (OnPromiseFailed != null)
            {
                OnPromiseFailed.Invoke();
            }

            InternalDispose();
        }

        public void Cancel()
        {
            Cancelled = true;
            IsDone = true;

            if (OnCancelPromise != null)
            {
                OnCancelPromise.Invoke();
            }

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
