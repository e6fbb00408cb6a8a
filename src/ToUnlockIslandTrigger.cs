/*
 * Compares the player's gold with the unlock cost of the guide harbor. While that cost is
 * affordable, it sends a rotate-to-position event carrying the harbor unlock tip's position. Start
 * stores the listener, subscribes to gold changes and tip creation, then checks at once so the
 * current balance is reported without waiting for an event. The listener hears true at most once
 * per instance, but hears false on every check that finds too little gold.
 */
using UnityEngine;
using Ixberex;
using System;
using SydaTia.Game;
using DG.Tweening;

public class ToUnlockIslandTrigger : ITrigger
{
    private Action<bool, ITrigger> m_Listener = null;
    /// <summary>
    /// Latch for the single true report. Nothing in this class resets it, Stop included.
    /// </summary>
    private bool m_HasReady = false;
    private bool m_HasEvent = false;
    private bool m_IsReady = false;

    public bool isReady
    {
        get
        {
            return m_IsReady;
        }
    }

    public void SetParam(object[] param)
    {
    }

    public void Start(Action<bool, ITrigger> l)
    {
        m_Listener = l;
        TSingleton<EventSystem>.S.Register(SydaTia.Game.EventID.OnAddGoldCount, HandleEvent);
        TSingleton<EventSystem>.S.Register(SydaTia.Game.EventID.OnHarborUnlockTipInstantiated, OnHarborUnlockTipInstatiated);
        // HandleEvent reads neither key nor args, so 0 and an empty array are enough here.
        HandleEvent(0, new object[0]);
    }

    public void Stop()
    {
        m_Listener = null;
        TSingleton<EventSystem>.S.UnRegister(SydaTia.Game.EventID.OnAddGoldCount, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(SydaTia.Game.EventID.OnHarborUnlockTipInstantiated, OnHarborUnlockTipInstatiated);

    }

    private void HandleEvent(int key, params object[] param)
    {
        if (m_Listener == null)
        {
            return;
        }

        // Example: 500 gold against a cost of 500 counts as ready, while 499 does not.
        if (CheckReady())
        {
            // The rotate event is sent on every ready check, even after the latch has stopped
            // further true reports.
            RotateToHarborLockTip();
            m_IsReady = true;
            if (m_HasReady)
            {
                return;
            }
            m_HasReady = true;
            m_Listener(true, this);
        }
        else
        {
            m_IsReady = false;
            m_Listener(false, this);
        }
    }

    private void OnHarborUnlockTipInstatiated(int key, params object[] param)
    {
        // This runs whether or not the gold is sufficient and whether or not a listener is set.
        RotateToHarborLockTip();
    }

    private void RotateToHarborLockTip()
    {
        // FindObjectOfType returns null when no active HarborUnlockTip exists, and then no rotate
        // event is sent.
        HarborUnlockTip harborUnlockTip = UnityEngine.Object.FindObjectOfType<HarborUnlockTip>();
        if (harborUnlockTip != null)
        {
            TSingleton<EventSystem>.S.Send(SydaTia.Game.EventID.OnRotateToTargetPos, harborUnlockTip.transform.position);
        }
    }

    private bool CheckReady()
    {
        long goldCount = GameDataMgr.S.GetPlayerInfoData().GetGoldCount();
        long unlockCost = TDHarborTable.GetHarborUnlockCost(AreaUnlockData.GUIDE_HARBOR_ID);
        return goldCount >= unlockCost;
    }
}
