/*
 * Tracks whether the player holds a subscription and grants a reward at most once per calendar
 * day. UpdateSubscripte copies the state from the purchase listener into m_HasSubscripted.
 * GetReward checks that state and the day stored in PlayerPrefs, and DoAdd opens the reward panel
 * once guide 1 is finished. When the panel's listener fires, today's date is stored and TP and
 * diamond events are sent with amounts read from the global config during singleton init.
 */
using DG.Tweening;
using SydaTia.Game;
using Ixberex;
using System;
using UnityEngine;

/// <summary>
/// 订阅mgr
/// </summary>
public class SubscripteMgr : TMonoSingleton<SubscripteMgr>
{
    /// <summary>
    /// 是否已订阅
    /// </summary>
    private bool m_HasSubscripted;
    /// <summary>
    /// 是否是恢复购买
    /// </summary>
    private bool m_RestoreSub = false;

    /// <summary>
    /// Fetched lazily from the purchase manager's subscriber; the as cast leaves it null for
    /// another listener type, and each update then only retries the fetch.
    /// </summary>
    private PurchasesListener m_Listener;

    /// <summary>
    /// Refreshes from the listener first, so each call can change the cached flag.
    /// </summary>
    public bool GetHasSubscripted()
    {
        UpdateSubscripte();
        Log.w("======subs======" + m_HasSubscripted);
        return m_HasSubscripted;
    }

    public void SetSubscripteState(bool subs)
    {
        if (subs != m_HasSubscripted)
        {
            m_HasSubscripted = subs;
        }
    }

    /// <summary>
    /// 获奖励
    /// </summary>
    public void GetReward()
    {
        if (GetHasSubscripted())
        {
            Log.w("======wa wa wa subs========");
            if (!CheckHasAdded())
            {
                Log.w("=======add add add======");
                DoAdd();
            }
        }
        else
        {
            // Clearing the record lets a later subscription claim the reward on the same day.
            AddedDay = "-1";
        }
    }

    public bool RestoreSub
    {
        get { return m_RestoreSub; }
        set { m_RestoreSub = value; }
    }

    private int m_AddTpCount;
    private int m_AddDiamondCount;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        Log.i("subscriptemgr init");
    }

    /// <summary>
    /// 数据初始化
    /// </summary>
    private void InitData()
    {
        // Read once during singleton init; these amounts are what the two AddXxxByDay methods
        // send.
        m_AddTpCount = TDGlobalConfigTable.GetMemberTp();
        m_AddDiamondCount = TDGlobalConfigTable.GetMemberDiamond();
    }

    public override void OnSingletonInit()
    {
        base.OnSingletonInit();
        InitData();
        UpdateSubscripte();
        // This call performs a second update, so by now the listener has been cached and the
        // logged state has actually been read.
        Log.w("======init subs state======="+ GetHasSubscripted());
    }

    /// <summary>
    /// 更新订阅状态
    /// </summary>
    public void UpdateSubscripte()
    {
        // The first call only caches the listener and returns without reading its state; the flag
        // is updated from the second call on.
        if (m_Listener == null)
        {
            m_Listener = PurchaseMgr.S.subscriber.listener as PurchasesListener;
            return;
        }

        SetSubscripteState(m_Listener.HasSubscripted);

        Log.w("-----subs-------" + m_HasSubscripted
            + "-----resetore-----" + RestoreSub + "----added----" + AddedDay);
    }

    /// <summary>
    /// "-1" means no reward recorded; otherwise it holds the short date string of the day the
    /// reward was granted.
    /// </summary>
    private string m_AddDay = "-1";
    /// <summary>
    /// 记录加成日期
    /// </summary>
    private string AddedDay
    {
        get
        {
            // Each read reloads from PlayerPrefs, so the field only mirrors the stored value.
            m_AddDay = PlayerPrefs.GetString("addedDay", "-1");
            return m_AddDay; 
        }
        set
        {
            m_AddDay = value;
            PlayerPrefs.SetString("addedDay", m_AddDay);
        }
    }

    /// <summary>
    /// 检查是否已经加过
    /// </summary>
    /// <returns></returns>
    private bool CheckHasAdded()
    {
        bool hasadd = false;
        // Any stored day other than today, e.g. yesterday's date, counts as not added, so the
        // reward becomes available again each new day; the comparison uses the current culture's
        // short date format.
        if (AddedDay == "-1")
        {
            hasadd = false;
        }
        else if (AddedDay == DateTime.Today.ToShortDateString())
        {
            hasadd = true;
        }
        else
        {
            hasadd = false;
        }
        return hasadd;
    }

    private void DoAdd()
    {
        this.CallWithDelay(() =>
        {
            // Nothing is recorded on this early return, so a later GetReward call can try again.
            if (!GuideMgr.S.IsGuideFinish(1))
            {
                return;
            }
            UIMgr.S.OpenPanel(UIID.SubsRewardPanel, (p) =>
            {
                SubsRewardPanel subsreward = (SubsRewardPanel)p;
                subsreward.AddListener(() =>
                {
                    // The day is recorded only when the panel's listener fires, before the reward
                    // events go out.
                    AddedDay = DateTime.Today.ToShortDateString();
                    AddTpByDay();
                    AddDiamondByDay();
                    EventSystem.S.Send(EventID.DoSubscripte);
                });
            });
        }, -1f);
    }

    /// <summary>
    /// 加投币tp
    /// </summary>
    public void AddTpByDay()
    {
        EventSystem.S.Send(EventID.OnAddTPCount, m_AddTpCount);
        Log.w("-------add tp count--------");
    }

    public void AddDiamondByDay()
    {
        EventSystem.S.Send(EventID.OnAddDiamondCount, m_AddDiamondCount);
        Log.w("---------add diamond count---------");
    }
}
