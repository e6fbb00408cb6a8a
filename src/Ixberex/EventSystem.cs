using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// 全局事件系统：按 int 可转换的 key 注册、注销和发送事件
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        private readonly Dictionary<int, List<OnEvent>> m_Listeners = new Dictionary<int, List<OnEvent>>();

        /// <summary>
        /// A listener is held once per key; registering it again changes nothing and returns
        /// false.
        /// </summary>
        public bool Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            int id = key.ToInt32(null);
            List<OnEvent> list;
            if (!m_Listeners.TryGetValue(id, out list))
            {
                list = new List<OnEvent>();
                m_Listeners.Add(id, list);
            }
            if (list.Contains(fun))
            {
                return false;
            }
            list.Add(fun);
            return true;
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            List<OnEvent> list;
            if (m_Listeners.TryGetValue(key.ToInt32(null), out list))
            {
                list.Remove(fun);
            }
        }

        /// <summary>
        /// Calls every listener of the key in registration order, on a copy of the list so a
        /// listener may register or unregister while it runs. False when nobody listens.
        /// </summary>
        public bool Send<T>(T key, params object[] param) where T : IConvertible
        {
            int id = key.ToInt32(null);
            List<OnEvent> list;
            if (!m_Listeners.TryGetValue(id, out list) || list.Count == 0)
            {
                return false;
            }
            foreach (OnEvent fun in list.ToArray())
            {
                fun(id, param);
            }
            return true;
        }
    }
}
