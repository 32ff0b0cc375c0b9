/*
 * Carries only the kind of change, set once in the constructor; no items or indexes travel with
 * it.
 */
using System;

namespace PlatformSupport.Collections.Specialized
{
    /// <summary>
    /// What changed in a collection.
    /// </summary>
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
        {
            Action = action;
        }

        public NotifyCollectionChangedAction Action { get; private set; }
    }
}
