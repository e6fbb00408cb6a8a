/*
 * Contract for a condition that reports readiness changes to the listener passed to Start.
 */
using System;

namespace Ixberex
{
    /// <summary>
    /// 触发器：Start 后在条件变化时通知监听者是否就绪，isReady 可随时查询
    /// </summary>
    public interface ITrigger
    {
        bool isReady { get; }

        void SetParam(object[] param);

        void Start(Action<bool, ITrigger> l);

        void Stop();
    }
}
