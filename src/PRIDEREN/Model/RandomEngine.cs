using System;
using System.Collections.Generic;

namespace PRIDEREN.Model
{
    /// <summary>
    /// The battle's random numbers: one generator that Seed restarts, so a match seeded alike
    /// draws alike (gem refills, shuffles, random discards).
    /// </summary>
    public static class RandomEngine
    {
        private static Random s_pRandom = new Random();

        public static void Seed(uint seed)
        {
            s_pRandom = new Random(unchecked((int)seed));
        }

        /// <summary>
        /// An integer from min (inclusive) to max (exclusive); min when the range is empty.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? s_pRandom.Next(min, max) : min;
        }

        public static T FromList<T>(List<T> list)
        {
            return list[Range(0, list.Count)];
        }

        public static void Shuffle<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = s_pRandom.Next(i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}
