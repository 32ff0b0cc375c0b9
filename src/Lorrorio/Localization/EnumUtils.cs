/*
 * Wraps Enum.Parse so that a failed parse returns false with result left at default instead of
 * throwing; every exception, such as one from a null or unknown value, is caught.
 */
namespace Lorrorio.Localization
{
    public static class EnumUtils
    {
        public static bool TryParse<TEnum>(string value, bool ignoreCase, out TEnum result) where TEnum : struct
        {
            result = default(TEnum);

            try
            {
                result = (TEnum)System.Enum.Parse(typeof(TEnum), value, ignoreCase);
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
