using System.Globalization;
using UnityEngine;

namespace Calnorex.Commons.Utils.View
{
    public static class ColorUtils
    {
        /// <summary>
        /// A colour from 0-255 components.
        /// </summary>
        public static Color Create(int r, int g, int b, int a = 255)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// A colour from 0-1 components.
        /// </summary>
        public static Color Create(float r, float g, float b, float a)
        {
            return new Color(r, g, b, a);
        }

        /// <summary>
        /// "RRGGBB", as the colour codes of label texts take it; alpha is left out.
        /// </summary>
        public static string ColorToHex(Color color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b));
        }

        /// <summary>
        /// Reads "RRGGBB" or "RRGGBBAA", with or without a leading '#'; alpha is 255 when left out.
        /// </summary>
        public static Color HexToColor(this string hex)
        {
            hex = hex.TrimStart('#');
            int a = hex.Length >= 8 ? Component(hex, 6) : 255;
            return Create(Component(hex, 0), Component(hex, 2), Component(hex, 4), a);
        }

        private static int Component(string hex, int start)
        {
            return int.Parse(hex.Substring(start, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        private static int ToByte(float value)
        {
            return Mathf.RoundToInt(Mathf.Clamp01(value) * 255f);
        }
    }
}
