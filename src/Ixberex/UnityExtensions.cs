using System;

namespace Ixberex
{
    /// <summary>
    /// 引擎相关的工具方法
    /// </summary>
    public static class UnityExtensions
    {
        /// <summary>
        /// The UTC time in milliseconds since 1970 as a string.
        /// </summary>
        public static string GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }
    }
}
