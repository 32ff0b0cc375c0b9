/*
 * Exposes a HashSet<T> as a mutable ICollection<T>, passing every member straight to the inner
 * set. The Serializable attribute lets the wrapper and its set be serialized together.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Thrift.Collections
{
    [Serializable]
    public class THashSet<T> : ICollection<T>
    {
        private HashSet<T> set = new HashSet<T>();

        #region ICollection<T> Members

        public int Count
        {
            get { return set.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            // The bool from HashSet.Add is dropped, so adding a duplicate is silently ignored.
            set.Add(item);
        }

        public void Clear()
        {
            set.Clear();
        }

        public bool Contains(T item)
        {
            return set.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            set.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// This public method returns the non-generic enumerator, so foreach over a
        /// THashSet&lt;T&gt; variable yields object unless the loop variable is typed.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return set.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return set.GetEnumerator();
        }

        public bool Remove(T item)
        {
            return set.Remove(item);
        }

        #endregion ICollection<T> Members
    }
}
