/*
 * Reports whether the player's talent points cover the first cost entry of the FindTresureBox
 * talent. After Start, it re-evaluates on each OnAddTPCount event and passes true or false to the
 * listener every time.
 */
using System;
using UnityEngine;
using Ixberex;

public class TpEnoughTrigger : ITrigger
{
    private Action<bool, ITrigger> m_Listener = null;

    public TpEnoughTrigger()
    {

    }

    public bool isReady
    {
        get
        {
            long curTP = SydaTia.Game.GameDataMgr.S.GetTalentData().m_TPCount;
            // Only talentCost[0] is compared. For example, 3 TP against a cost of 5 gives false.
            int needTP = SydaTia.Game.TDTalentTable.GetTalentData(SydaTia.Game.TalentData.TalentType.FindTresureBox).talentCost[0];
            return curTP >= needTP;
        }
    }

    public void SetParam(object[] param)
    {
    }

    public void Start(Action<bool, ITrigger> l)
    {
        m_Listener = l;
        // There is no immediate check, so the listener hears nothing until the first TP-change
        // event.
        TSingleton<EventSystem>.S.Register(SydaTia.Game.EventID.OnAddTPCount, HandleEvent);
    }

    public void Stop()
    {
        m_Listener = null;
        TSingleton<EventSystem>.S.UnRegister(SydaTia.Game.EventID.OnAddTPCount, HandleEvent);
    }

    private void HandleEvent(int key, params object[] param)
    {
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
    }
}
