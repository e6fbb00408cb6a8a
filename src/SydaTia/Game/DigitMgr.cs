using System;
using System.Globalization;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 数字显示：大数按位数缩写为 K、M、B、T（1234 显示为 1.23K），以及倒计时和时长的显示
    /// </summary>
    public class DigitMgr : TSingleton<DigitMgr>
    {
        private static readonly string[] s_Signs = { "", "K", "M", "B", "T" };

        /// <summary>
        /// The unit for a number of that many digits: up to 3 none, 4 to 6 K, 7 to 9 M, 10 to 12
        /// B, beyond T.
        /// </summary>
        public string GetShowDigitSignByLength(int length)
        {
            return s_Signs[GetUnitIndex(length)];
        }

        public string GetShowDigitSign(long sum)
        {
            return GetShowDigitSignByLength(Math.Abs(sum).ToString().Length);
        }

        /// <summary>
        /// The whole number in its unit: 1234 gives 1, 98765 gives 98, 999 gives 999.
        /// </summary>
        public int GetShowDigitSum(long sum)
        {
            return (int)(sum / (long)UnitSize(sum));
        }

        public string GetShowDigitSumSign(long sum)
        {
            return GetShowDigitSum(sum) + GetShowDigitSign(sum);
        }

        /// <summary>
        /// The number in its unit with at most two decimals cut (not rounded) off, and the unit:
        /// 1234 gives "1.23K", 999 gives "999".
        /// </summary>
        public string GetShowFormatDigitSumSign(long sum)
        {
            decimal scaled = sum / (decimal)UnitSize(sum);
            scaled = Math.Truncate(scaled * 100) / 100;
            return scaled.ToString("0.##", CultureInfo.InvariantCulture) + GetShowDigitSign(sum);
        }

        /// <summary>
        /// A countdown: "mm:ss", or "hh:mm:ss" from an hour up; below 0 reads as 0.
        /// </summary>
        public string GetCountDownBySum(long seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Max(seconds, 0));
            if (span.TotalHours >= 1)
            {
                return DateFormatHelper.FormatTime((int)span.TotalSeconds);
            }
            return string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
        }

        /// <summary>
        /// A play time: "3h 25m 10s".
        /// </summary>
        public string GetGameTimeByS(long seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Max(seconds, 0));
            return string.Format("{0}h {1}m {2}s", (long)span.TotalHours, span.Minutes, span.Seconds);
        }

        /// <summary>
        /// What one of the number's unit is worth: 1, 1000, 1000000...
        /// </summary>
        private static double UnitSize(long sum)
        {
            return Math.Pow(1000, GetUnitIndex(Math.Abs(sum).ToString().Length));
        }

        private static int GetUnitIndex(int length)
        {
            return Math.Min((Math.Max(length, 1) - 1) / 3, s_Signs.Length - 1);
        }
    }
}
