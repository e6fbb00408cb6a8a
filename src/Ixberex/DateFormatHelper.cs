using System;

namespace Ixberex
{
    /// <summary>
    /// 时间格式化
    /// </summary>
    public static class DateFormatHelper
    {
        /// <summary>
        /// Seconds as "hh:mm:ss"; below 0 reads as 0.
        /// </summary>
        public static string FormatTime(int seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Max(seconds, 0));
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }
    }
}
