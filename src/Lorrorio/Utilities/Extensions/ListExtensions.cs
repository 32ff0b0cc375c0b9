using System;
using System.Collections.Generic;

namespace Lorrorio.Utilities.Extensions
{
    /// <summary>
    /// The index of the first element of a list that matches, or -1.
    /// </summary>
    public static class ListExtensions
    {
        public static int IndexOf<T>(this IList<T> list, Func<T, bool> match)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
