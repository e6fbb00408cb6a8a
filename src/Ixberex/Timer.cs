using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 定时器：Post2Really 按真实时间，Post2Scale 按缩放时间计时
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimerItem
        {
            public int id;
            public Action<int> callback;
            public float interval;
            public float nextTime;
            public int repeat;
            public int tick;
            public bool scaled;
        }

        private readonly List<TimerItem> m_Items = new List<TimerItem>();

        /// <summary>
        /// The scaled game time, as Post2Scale counts it.
        /// </summary>
        public float currentScaleTime
        {
            get { return Time.time; }
        }
        private int m_NextId = 1;

        /// <summary>
        /// Calls back every delay seconds of real time, repeat times (-1: for ever). The callback
        /// gets the tick number, 1 to repeat. Returns an id above 0 for Cancel.
        /// </summary>
        public int Post2Really(Action<int> callback, float delay, int repeat = 1)
        {
            return Post(callback, delay, repeat, false);
        }

        /// <summary>
        /// As Post2Really, but on scaled game time.
        /// </summary>
        public int Post2Scale(Action<int> callback, float delay, int repeat = 1)
        {
            return Post(callback, delay, repeat, true);
        }

        public void Cancel(int id)
        {
            m_Items.RemoveAll(item => item.id == id);
        }

        private int Post(Action<int> callback, float delay, int repeat, bool scaled)
        {
            TimerItem item = new TimerItem();
            item.id = m_NextId++;
            item.callback = callback;
            item.interval = delay;
            item.repeat = repeat;
            item.scaled = scaled;
            item.nextTime = Now(scaled) + delay;
            m_Items.Add(item);
            return item.id;
        }

        private static float Now(bool scaled)
        {
            return scaled ? Time.time : Time.realtimeSinceStartup;
        }

        private void Update()
        {
            foreach (TimerItem item in m_Items.ToArray())
            {
                // A tick that is due more than once since the last frame runs each time, so the
                // count stays exact.
                while (m_Items.Contains(item) && Now(item.scaled) >= item.nextTime - 1e-4f)
                {
                    item.tick++;
                    item.nextTime += Math.Max(item.interval, 1e-3f);
                    if (item.repeat > 0 && item.tick >= item.repeat)
                    {
                        m_Items.Remove(item);
                    }
                    item.callback(item.tick);
                }
            }
        }
    }
}
