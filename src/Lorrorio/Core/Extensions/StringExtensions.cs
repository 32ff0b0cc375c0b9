using System;

namespace Lorrorio.Core.Extensions
{
    /// <summary>
    /// Reads a text as a value of an enum, by its name.
    /// </summary>
    public static class StringExtensions
    {
        public static bool TryParse<TEnum>(this string value, out TEnum result) where TEnum : struct
        {
            return Enum.TryParse(value, out result) && Enum.IsDefined(typeof(TEnum), result);
        }
    }
}
