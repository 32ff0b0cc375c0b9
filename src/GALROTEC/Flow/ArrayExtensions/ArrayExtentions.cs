/*
 * Array helpers that return new arrays built with Array.Copy and leave the source untouched, plus
 * a loop that runs an action on each element in order.
 */
using System;

namespace GALROTEC.Flow.ArrayExtensions
{
	public static class ArrayExtentions
	{
		public static T[] SubArray<T>(this T[] data, int index, int length)
		{
            T[] result = new T[length];
            // Array.Copy throws if index plus length runs past data; for example, index 2 and
            // length 3 on five elements copies elements 2 to 4.
            Array.Copy(data, index, result, 0, length);
            return result;
		}

		public static T[] Concat<T>(this T[] data, T toAdd)
		{
			T[] result = new T[data.Length + 1];
			Array.Copy(data, 0, result, 0, data.Length);
			result[data.Length] = toAdd;
			return result;
		}

		public static T[] Concat<T>(this T[] data, T[] toAdd)
		{
			T[] result = new T[data.Length + toAdd.Length];
			Array.Copy(data, 0, result, 0, data.Length);
			Array.Copy(toAdd, 0, result, data.Length, toAdd.Length);
			return result;
		}

        public static void ApplyForEach<T>(this T[] data, Action<T> action)
        {
            for (int i = 0; i < data.Length; i++) {
                action(data[i]);
            }
        }
	}
}
