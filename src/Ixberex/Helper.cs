using System;
using System.Globalization;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 通用工具函数
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Splits on '|': "3|-2|7" gives {3, -2, 7}; an empty or null string gives an empty
        /// array.
        /// </summary>
        public static int[] String2IntArray(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new int[0];
            }
            string[] parts = str.Split('|');
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = int.Parse(parts[i].Trim());
            }
            return result;
        }

        /// <summary>
        /// "RRGGBBAA" (or "RRGGBB", opaque) to a colour.
        /// </summary>
        public static Color String2ColorHex(string hex)
        {
            hex = hex.TrimStart('#');
            float r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
            float g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
            float b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;
            float a = hex.Length >= 8 ? int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
            return new Color(r, g, b, a);
        }

        /// <summary>
        /// The UTC time in seconds since 1970.
        /// </summary>
        public static long GetCurrentTimeSecond()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
