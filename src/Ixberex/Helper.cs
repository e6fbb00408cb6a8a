using System;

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
    }
}
