/*
 * Base MonoBehaviour that ties event listening to its lifetime. Awake asks the subclass to fill
 * m_InteresetEvents and registers HandleEvent for each id; OnDestroy unregisters the same ids. A
 * subclass that overrides Awake or OnDestroy must call the base method.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 监听事件的 MonoBehaviour：Awake 时登记 SetInterestEvent 列出的事件，都交给 HandleEvent，OnDestroy 时注销
    /// </summary>
    public abstract class EventObj : MonoBehaviour
    {
        protected int[] m_InteresetEvents;

        protected virtual void Awake()
        {
            SetInterestEvent();
            // A null list means the object listens to nothing. OnDestroy checks the same way.
            if (m_InteresetEvents == null)
            {
                return;
            }
            foreach (int id in m_InteresetEvents)
            {
                EventSystem.S.Register(id, HandleEvent);
            }
        }

        protected virtual void OnDestroy()
        {
            if (m_InteresetEvents == null)
            {
                return;
            }
            foreach (int id in m_InteresetEvents)
            {
                EventSystem.S.UnRegister(id, HandleEvent);
            }
        }

        protected abstract void SetInterestEvent();

        public virtual void HandleEvent(int eventId, params object[] param)
        {
        }

        public void SendEvent<T>(T key, params object[] args) where T : IConvertible
        {
            EventSystem.S.Send(key, args);
        }
    }
}
