/*
 * Thin static wrapper that maps i, w and e to Unity's Debug.Log, LogWarning and LogError.
 */
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 日志：info、warning、error 三个级别，输出到 Unity 的控制台
    /// </summary>
    public static class Log
    {
        public static void i(object msg)
        {
            Debug.Log(msg);
        }

        public static void w(object msg)
        {
            Debug.LogWarning(msg);
        }

        public static void e(object msg)
        {
            Debug.LogError(msg);
        }
    }
}
