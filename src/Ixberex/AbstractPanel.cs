/*
 * Base class for panels that UIMgr drives. OpenByMgr runs OnUIInit only on the first opening, then
 * runs OnPanelOpen and OnOpen on every opening. CloseByMgr runs OnClose, unregisters each listener
 * added through RegisterEvent, closes the dependent panels and finally calls BeforDestroy.
 * Subclasses override the virtual hooks and use the protected helpers, so events and child panels
 * live exactly as long as the panel does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 面板基类：由 UIMgr 创建、打开和关闭。OnUIInit 在创建后调用一次，OnPanelOpen 和 OnOpen 每次打开调用
    /// </summary>
    public class AbstractPanel : MonoBehaviour
    {
        private bool m_HasInit;
        /// <summary>
        /// Pairs of event id and handler, kept so that CloseByMgr unregisters exactly what this
        /// panel registered.
        /// </summary>
        private readonly List<KeyValuePair<int, OnEvent>> m_RegisteredEvents = new List<KeyValuePair<int, OnEvent>>();
        /// <summary>
        /// UI ids opened through OpenDependPanel. Each id appears at most once.
        /// </summary>
        private readonly List<int> m_DependPanels = new List<int>();

        internal void OpenByMgr(object[] args)
        {
            // Init happens once per instance even if the manager opens the panel many times. The
            // args only reach OnPanelOpen.
            if (!m_HasInit)
            {
                m_HasInit = true;
                OnUIInit();
            }
            OnPanelOpen(args);
            OnOpen();
        }

        /// <summary>
        /// Closes what this panel opened with it and drops its events, then lets it clean up.
        /// </summary>
        internal void CloseByMgr()
        {
            OnClose();
            foreach (KeyValuePair<int, OnEvent> e in m_RegisteredEvents)
            {
                EventSystem.S.UnRegister(e.Key, e.Value);
            }
            m_RegisteredEvents.Clear();
            // The loop iterates a copy so the list can change while the dependent panels are being
            // closed without breaking the enumeration.
            foreach (int depend in m_DependPanels.ToArray())
            {
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(depend);
            }
            m_DependPanels.Clear();
            BeforDestroy();
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }

        protected virtual void BeforDestroy()
        {
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.NONE;
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        /// <summary>
        /// The listener stays registered until the panel closes.
        /// </summary>
        protected void RegisterEvent<K>(K key, OnEvent fun) where K : IConvertible
        {
            // Only a registration that EventSystem accepts is recorded, so closing never
            // unregisters a handler this panel did not add. ToInt32(null) turns an enum key into
            // its int.
            if (EventSystem.S.Register(key, fun))
            {
                m_RegisteredEvents.Add(new KeyValuePair<int, OnEvent>(key.ToInt32(null), fun));
            }
        }

        protected void SendEvent<K>(K key, params object[] args) where K : IConvertible
        {
            EventSystem.S.Send(key, args);
        }

        /// <summary>
        /// Opens a panel that belongs to this one: it closes when this one closes.
        /// </summary>
        protected void OpenDependPanel<T>(T uiId, params object[] args) where T : IConvertible
        {
            int id = uiId.ToInt32(null);
            // Opening the same id twice keeps a single entry, so closing this panel closes that
            // child once.
            if (!m_DependPanels.Contains(id))
            {
                m_DependPanels.Add(id);
            }
            TMonoSingleton<UIMgr>.S.OpenPanel(id, args);
        }

        protected void CloseDependPanel<T>(T uiId) where T : IConvertible
        {
            int id = uiId.ToInt32(null);
            // The id is removed first so that this panel's own close later does not try to close
            // the child again.
            m_DependPanels.Remove(id);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(id);
        }
    }
}
