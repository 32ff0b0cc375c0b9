using System;

namespace Lorrorio.Core
{
    /// <summary>
    /// Bit-flag tests: a value holds a flag when every bit of the flag is set in it.
    /// </summary>
    public static class FlagsHelper
    {
        public static bool IsSet(int flags, int flag)
        {
            return (flags & flag) == flag;
        }

        public static bool IsSet<T>(this T flags, T flag) where T : struct, IConvertible
        {
            return IsSet(Convert.ToInt32(flags), Convert.ToInt32(flag));
        }
    }
}
