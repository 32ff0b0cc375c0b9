using System;

namespace Lorrorio.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Reads the string as the name of a TEnum member; false when it names none.
        /// </summary>
        public static bool TryParse<TEnum>(this string self, out TEnum result) where TEnum : struct
        {
            return Enum.TryParse(self, out result);
        }
    }
}
