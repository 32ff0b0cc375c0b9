/*
 * Parses hex into a Unity Color on construction and always writes it back as eight digits, alpha
 * included. A leading "#" is dropped, and with fewer than eight digits alpha is 1.
 */
using System.Globalization;
using UnityEngine;

namespace Solmevio.Utils
{
    /// <summary>
    /// A color read from or written as hex text "RRGGBB" or "RRGGBBAA".
    /// </summary>
    public class OktColor
    {
        private readonly Color _color;

        public OktColor(Color color)
        {
            _color = color;
        }

        public OktColor(string hex)
        {
            hex = hex.TrimStart('#');
            _color = new Color(
                Channel(hex, 0),
                Channel(hex, 2),
                Channel(hex, 4),
                hex.Length >= 8 ? Channel(hex, 6) : 1f);
        }

        public string ToHex()
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", Byte(_color.r), Byte(_color.g), Byte(_color.b), Byte(_color.a));
        }

        public static explicit operator Color(OktColor color)
        {
            return color._color;
        }

        private static float Channel(string hex, int index)
        {
            // Two hex digits per channel, scaled to 0–1. For example, "FF8000" gives r = 1, g =
            // 128/255 ≈ 0.502 and b = 0.
            return int.Parse(hex.Substring(index, 2), NumberStyles.HexNumber) / 255f;
        }

        private static int Byte(float channel)
        {
            // Clamped first, so an out-of-range channel writes as 00 or FF. For example, 0.502 ×
            // 255 rounds to 128, which formats as 80.
            return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f);
        }
    }
}
