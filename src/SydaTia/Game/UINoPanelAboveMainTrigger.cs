/*
 * Turns the OnNoPanelAboveMainPanel event into trigger readiness. Start stores the listener and
 * subscribes, Stop clears both, and the first argument of each event becomes the ready state.
 */
using SydaTia.Game;
using Ixberex;
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class UINoPanelAboveMainTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener = null;

        private bool m_IsReady = false;

        // 界面出发器（主界面以外界面全部关闭）；
        public UINoPanelAboveMainTrigger()
        {
            
        }

        public void SetParam(object[] param)
        {
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register(EventID.OnNoPanelAboveMainPanel, HandleEvent);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister(EventID.OnNoPanelAboveMainPanel, HandleEvent);
        }

        public bool isReady
        {
            get
            {
                return m_IsReady;
            }
        }

        /// <summary>
        /// Events that arrive with no listener are ignored, so m_IsReady keeps its last value
        /// between Stop and the next Start.
        /// </summary>
        private void HandleEvent(int key, params object[] args)
        {
            if (m_Listener == null)
            {
                return;
            }
            // 只有主界面的情况下
            bool isReady = (bool)args[0];
            m_IsReady = isReady;
            // Only a true state is reported. A false event just clears m_IsReady without calling
            // the listener.
            if (m_IsReady)
            {
                Log.i("----UINoPanelAboveMainTrigger is ready ");
                m_Listener(true, this);
            }
        }

    }
}
