/*
 * Every field goes through Field, which lays out a label and a text field side by side and returns
 * the text. The typed fields rebuild their text from the value on each draw and parse it back with
 * the invariant culture, so 1.5 round-trips on any device and 1,5 never reads as a number. Because
 * a failed parse returns the old value, text that does not parse yet, such as a lone minus sign,
 * is replaced by the old value on the next draw.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Lorrorio.Unity.Debugger.Modules.Inspector
{
    /// <summary>
    /// Field editors for the runtime inspector: each draws its label and the value as text, and
    /// gives back the edited value, or the old one while the text doesn't read as a value.
    /// </summary>
    public static class RuntimeGUILayout
    {
        public static Vector2 Vector2Field(string label, Vector2 value)
        {
            var v = Floats(label, value.x, value.y);
            return v == null ? value : new Vector2(v[0], v[1]);
        }

        public static Vector3 Vector3Field(string label, Vector3 value)
        {
            var v = Floats(label, value.x, value.y, value.z);
            return v == null ? value : new Vector3(v[0], v[1], v[2]);
        }

        public static Vector4 Vector4Field(string label, Vector4 value)
        {
            var v = Floats(label, value.x, value.y, value.z, value.w);
            return v == null ? value : new Vector4(v[0], v[1], v[2], v[3]);
        }

        public static float FloatField(string label, float value)
        {
            float result;
            // NumberStyles.Float accepts exponents such as 1e3 but not thousands separators.
            return float.TryParse(Field(label, value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : value;
        }

        public static double DoubleField(string label, double value)
        {
            double result;
            return double.TryParse(Field(label, value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : value;
        }

        public static int IntField(string label, int value)
        {
            int result;
            // An overflow also fails the parse: typing 3000000000 into an int field keeps the old
            // value.
            return int.TryParse(Field(label, value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : value;
        }

        public static long LongField(string label, long value)
        {
            long result;
            return long.TryParse(Field(label, value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : value;
        }

        public static string StringField(string label, string value)
        {
            // A null string is shown and returned as an empty one.
            return Field(label, value ?? string.Empty);
        }

        public static bool BoolField(string label, bool value)
        {
            bool result;
            // The value is shown as True or False; bool.TryParse ignores case, so false is read
            // too.
            return bool.TryParse(Field(label, value.ToString()), out result) ? result : value;
        }

        public static object EnumField(string label, object value, Type type)
        {
            var text = Field(label, value.ToString());
            // Only an exact, case-sensitive member name is accepted; a number or an unknown name
            // keeps the old value.
            return Enum.IsDefined(type, text) ? Enum.Parse(type, text) : value;
        }

        private static string Field(string label, string text)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            var result = GUILayout.TextField(text);
            GUILayout.EndHorizontal();
            return result;
        }

        /// <summary>
        /// The components written "x, y, ..."; null unless each reads as a number.
        /// </summary>
        private static float[] Floats(string label, params float[] values)
        {
            // Example: (1, 2.5, 0) is shown as 1, 2.5, 0; typing 1, 2 gives two parts, so the old
            // Vector3 stays.
            var parts = Field(label, string.Join(", ", Array.ConvertAll(values, x => x.ToString(CultureInfo.InvariantCulture)))).Split(',');
            if (parts.Length != values.Length)
            {
                return null;
            }
            var result = new float[values.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                // Trim removes the space written after each comma.
                if (!float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]))
                {
                    return null;
                }
            }
            return result;
        }
    }
}
