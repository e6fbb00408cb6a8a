/*
 * Raises onUpdate once per frame from a singleton MonoBehaviour, so plain classes can hook into
 * the frame loop.
 */
using System;

namespace Ixberex
{
    /// <summary>
    /// 应用主循环：每帧触发 onUpdate
    /// </summary>
    public class AppLoopMgr : TMonoSingleton<AppLoopMgr>
    {
        public event Action onUpdate;

        private void Update()
        {
            Action handler = onUpdate;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
