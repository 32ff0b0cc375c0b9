using System;

namespace Solmevio.Utils
{
    public class OktGeneralUtility
    {
        public static void Swap<T>(ref T a, ref T b)
        {
            T temp = a;
            a = b;
            b = temp;
        }

        public static T[] GetEnumValues<T>()
        {
            return (T[])Enum.GetValues(typeof(T));
        }

        /// <summary>
        /// The index-th part of the text split at the separator; empty when there is no such part.
        /// </summary>
        public static string GetStringMatch(string text, char separator, int index)
        {
            if (text == null)
            {
                return string.Empty;
            }
            var parts = text.Split(separator);
            return index >= 0 && index < parts.Length ? parts[index] : string.Empty;
        }

        public static T ConvertEnum<T>(string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static T ConvertEnum<T>(string value, T defaultValue) where T : struct
        {
            T result;
            return !string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result) ? result : defaultValue;
        }

        /// <summary>
        /// A time as seconds: "[d.]hh:mm:ss", a number with a unit ("90s", "15m", "12h", "3d"), or a
        /// plain number of seconds.
        /// </summary>
        public static double StringTimeToSeconds(string value)
        {
            value = value.Trim();
            if (value.Contains(":"))
            {
                return TimeSpan.Parse(value, System.Globalization.CultureInfo.InvariantCulture).TotalSeconds;
            }
            double unit = 1;
            switch (char.ToLowerInvariant(value[value.Length - 1]))
            {
                case 's': unit = 1; break;
                case 'm': unit = 60; break;
                case 'h': unit = 3600; break;
                case 'd': unit = 86400; break;
            }
            if (char.IsLetter(value[value.Length - 1]))
            {
                value = value.Substring(0, value.Length - 1);
            }
            return double.Parse(value, System.Globalization.CultureInfo.InvariantCulture) * unit;
        }

        /// <summary>
        /// Whether the value passes a rule: "min-max" (both included), "min+", or one exact number.
        /// </summary>
        public static bool IsValueInValidation(int value, string rule)
        {
            rule = rule.Trim();
            int min, max;
            if (rule.EndsWith("+"))
            {
                return int.TryParse(rule.TrimEnd('+'), out min) && value >= min;
            }
            var dash = rule.IndexOf('-', 1);
            if (dash > 0)
            {
                return int.TryParse(rule.Substring(0, dash), out min) && int.TryParse(rule.Substring(dash + 1), out max) && value >= min && value <= max;
            }
            return int.TryParse(rule, out min) && value == min;
        }
    }
}
