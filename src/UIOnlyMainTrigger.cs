/*
 * Tracks whether only the main UI is open and re-evaluates after each panel update event. Start
 * subscribes and runs the handler once right away. Each evaluation is deferred through
 * CallWithDelay on a GameplayMgr component and then reports true or false to the listener.
 */
using System;
using UnityEngine;
using Ixberex;
using SydaTia.Game;

public class UIOnlyMainTrigger : ITrigger
{
    private IUINodeFinder m_Finder = null;
    private Action<bool, ITrigger> m_Listener = null;

    public UIOnlyMainTrigger()
    {
    }

    public bool isReady
    {
        get
        {

            return TMonoSingleton<UIMgr>.S.IsOnlyExistMainUI();
        }
    }

    private void ReportReadyLater()
    {
        // The listener is checked again inside the delayed callback because Stop may have cleared
        // it before the callback runs.
        TMonoSingleton<GameplayMgr>.S.GetComponent<MonoBehaviour>().CallWithDelay(() => {
            Log.w("====only===" + isReady);
            if (m_Listener == null)
            {
                return;
            }
            if (isReady)
            {
                m_Listener(true, this);
            }
            else
            {
                m_Listener(false, this);
            }
        }, -1);
    }

    #region IDynamicTrigger

    public void SetParam(object[] param)
    {
    }

    public void Start(Action<bool, ITrigger> l)
    {
        m_Listener = l;

        TSingleton<EventSystem>.S.Register(EngineEventID.OnPanelUpdate, OnPanelUpadte);
        // This immediate call reports the current UI state without waiting for a panel update.
        OnPanelUpadte(0);
    }

    public void Stop()
    {

        m_Listener = null;
        TSingleton<EventSystem>.S.UnRegister(EngineEventID.OnPanelUpdate, OnPanelUpadte);
    }

    #endregion
    private void OnPanelUpadte(int key, params object[] args)
    {
        ReportReadyLater();
    }
}
