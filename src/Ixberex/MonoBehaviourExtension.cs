using System;
using System.Collections;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// MonoBehaviour 的扩展方法
    /// </summary>
    public static class MonoBehaviourExtension
    {
        /// <summary>
        /// Runs the action after delay seconds, as a coroutine on this behaviour (it stops with
        /// it); a delay of 0 or less means the next frame.
        /// </summary>
        public static Coroutine CallWithDelay(this MonoBehaviour obj, Action action, float delay = -1)
        {
            return obj.StartCoroutine(DelayCall(action, delay));
        }

        private static IEnumerator DelayCall(Action action, float delay)
        {
            if (delay <= 0)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(delay);
            }
            action();
        }
    }
}
