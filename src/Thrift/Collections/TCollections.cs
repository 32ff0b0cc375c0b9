/*
 * Compares and hashes sequences by content, recursing into any element that is itself enumerable,
 * including strings, which are compared character by character. Equals walks both sequences in
 * lockstep. GetHashCode folds element hashes in order, so the same items in a different order
 * usually hash differently.
 */
using System.Collections;
using System.Collections.Generic;

namespace Thrift.Collections
{
    public class TCollections
    {
        public static bool Equals(IEnumerable first, IEnumerable second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            IEnumerator firstEnumerator = first.GetEnumerator();
            IEnumerator secondEnumerator = second.GetEnumerator();
            // Both enumerators advance together, and the loop runs only while both still have an
            // item.
            bool firstHasNext = firstEnumerator.MoveNext(), secondHasNext = secondEnumerator.MoveNext();
            while (firstHasNext && secondHasNext)
            {
                var fCItem = firstEnumerator.Current as IEnumerable;
                var sCItem = secondEnumerator.Current as IEnumerable;
                if (fCItem != null && sCItem != null)
                {
                    if (!Equals(fCItem, sCItem))
                    {
                        return false;
                    }
                }
                else
                {
                    // If exactly one side is enumerable, the elements cannot match.
                    if (fCItem == null ^ sCItem == null)
                    {
                        return false;
                    }

                    if (!object.Equals(firstEnumerator.Current, secondEnumerator.Current))
                    {
                        return false;
                    }
                }

                firstHasNext = firstEnumerator.MoveNext();
                secondHasNext = secondEnumerator.MoveNext();
            }

            // True only when both ran out at the same time; a longer sequence with an equal prefix
            // gives false.
            return firstHasNext == secondHasNext;
        }

        public static int GetHashCode(IEnumerable enumerable)
        {
            if (enumerable == null)
            {
                return 0;
            }

            unchecked
            {
                int result = 0;
                foreach (var obj in enumerable)
                {
                    var nested = obj as IEnumerable;
                    int h = nested == null ? obj.GetHashCode() : GetHashCode(nested);
                    // Example: for [1, 2], the result becomes 1, then 1*397 ^ 2 = 399. Overflow
                    // wraps silently inside the unchecked block.
                    result = (result * 397) ^ h;
                }
                return result;
            }
        }
    }
}
