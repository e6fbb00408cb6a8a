/*
 * Drives the lucky wheel. It builds one node per table row around a rotating root and takes a spin
 * from one of three sources: a free spin stored in PlayerPrefs, a diamond cost, or a stored ad
 * charge. Ad charges refill one per m_LuckyWheelCDTime hours, up to a maximum. A one-second timer
 * counts them down while the wheel is open, and they are caught up from a saved timestamp on Init
 * and on resume. StartWheel picks a reward and tweens the wheel to it, WheelComplete shows the
 * reward popup and records the id, and OnClose applies won boosts. Init must run first, because it
 * loads the config values the rest uses.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System;
using SydaTia.Game;

public class WheelBody : MonoBehaviour
{
    [SerializeField]
    private Transform m_WheelItemRoot;
    [SerializeField]
    private Text m_WheelBtnText;
    [SerializeField]
    private WheelNode m_NodePrefeb;
    [SerializeField]
    private Image m_VideoGoIcon;
    private int m_LeftFreeSpinNum;
    [SerializeField]
    private Text m_AdPlayRemainCountText;
    [SerializeField]
    private Button m_AdBtnWheel;
    [SerializeField]
    private Button m_FreeBtn;

    [SerializeField]
    private Image m_DisableAdBtnBg;
    [SerializeField]
    private Image m_DisableDiamondBg;

    private int m_AdPlayWheelCount;
    private int m_AdTimeInterval;
    private int m_LuckyWheelMaxCount;
    private bool m_IsWatchingAd;
    private int m_LuckyWheelCDTime;
    private int m_CostDiamondCount;

    [SerializeField]
    private Button m_DiamondBtn;
    [SerializeField]
    private Text m_DiamondCostText;

    private Dictionary<int, int> m_GetRewardIdDic = new Dictionary<int, int>();
    int m_RewardCount = 6;
    private int m_CountDownTimerId = -1;
    /// <summary>
    /// Read by CalcuteTime as milliseconds since 1970. The default "1" therefore makes the first
    /// measured interval span nearly all time since 1970.
    /// </summary>
    private string AdPlayLastTime
    {
        get { return PlayerPrefs.GetString("AdPlayLastTime", 1.ToString()); }
        set { PlayerPrefs.SetString("AdPlayLastTime", value); }
    }
    /// <summary>
    /// The getter always reloads from PlayerPrefs, so the field is only a copy of the stored number
    /// of ad charges.
    /// </summary>
    public int AdPlayWheelCount
    {
        get
        {
            m_AdPlayWheelCount = PlayerPrefs.GetInt("AdLeftCount", 0);
            return m_AdPlayWheelCount;
        }
        set
        {
            m_AdPlayWheelCount = value;
            PlayerPrefs.SetInt("AdLeftCount", m_AdPlayWheelCount);
        }

    }
    private int m_LastRewardId = -1;
    private Ixberex.ResLoader m_Loader;
    private WheelPanel m_Panel;

    private int m_LeftSeconds;

    [SerializeField]
    private Text m_LeftSecondsTipText;
    [SerializeField]
    private Text m_LeftSecondsNumText;

    /// <summary>
    /// Seconds left until the next ad charge. When nothing is saved it defaults to one full
    /// cooldown, which is 0 if read before Init sets m_LuckyWheelCDTime. The getter reads
    /// PlayerPrefs, not m_LeftSeconds.
    /// </summary>
    public int LeftSeconds
    {
        get
        {
            return PlayerPrefs.GetInt("countDownSecs", m_LuckyWheelCDTime * 3600);
        }
        set
        {
            m_LeftSeconds = value;
            PlayerPrefs.SetInt("countDownSecs", m_LeftSeconds);
        }
    }

    private string m_LastCloseTime;

    public string LastCloseTime
    {
        get
        {
            m_LastCloseTime = PlayerPrefs.GetString("lastOpenTime", 1.ToString());
            return m_LastCloseTime;
        }
        set
        {
            m_LastCloseTime = value;
            PlayerPrefs.SetString("lastOpenTime", m_LastCloseTime);
        }
    }

    public void SetPanel(WheelPanel panel)
    {
        m_Panel = panel;
    }

    public void Init(WheelPanel panel)
    {
        // Init order matters: config values are read before InitWheel and UpdateUI use them.
        m_Loader = ResLoader.Allocate("WheelPanel", null);
        TSingleton<EventSystem>.S.Register<SDKEventID>(SDKEventID.OnPurchaseSuccess, OnPurchaseSuccess);

        m_AdBtnWheel.onClick.AddListener(OnClickWheel);
        m_DiamondBtn.onClick.AddListener(OnClickDiamondBtn);
        m_FreeBtn.onClick.AddListener(OnClickWheel);
        m_CostDiamondCount = TDGlobalConfigTable.GetLuckyWheelDiamondCost();
        // A default of 1 gives a player with nothing saved one free spin.
        m_LeftFreeSpinNum = PlayerPrefs.GetInt("FreeSpinCount", 1);
        m_RewardCount = TDLuckyWheelTable.count;
        m_LuckyWheelMaxCount = TDGlobalConfigTable.GetLuckyWheelMaxCount();
        m_DiamondCostText.text = m_CostDiamondCount.ToString();
        m_LuckyWheelCDTime = TDGlobalConfigTable.GetLuckyWheelCDTime();
        m_LeftSecondsTipText.GetComponent<AutoTranslation>().SetKey("LuckyWheel_LeftSeconds");
        m_LeftSecondsNumText.text = string.Empty;
        TSingleton<EventSystem>.S.Register<EventID>(EventID.OnAddDiamondCount, HandEvent);
        TSingleton<EventSystem>.S.Register<EventID>(EventID.OnWatchingAD, HandEvent);
        TSingleton<EventSystem>.S.Register<EngineEventID>(EngineEventID.OnApplicationPauseChange, HandEvent);
        InitWheel();
        SetAdFreeText(true);

        // Once free spins are used up, catch up by measuring the time since the last stamp,
        // turning it into charges and remaining seconds, and starting the timer.
        if (m_LeftFreeSpinNum <= 0)
        {
            CalcuteTime();
            SetLeftSeconds();
            CountDown();
        }

        UpdateUI();
    }
    private void HandEvent(int key, params object[] param)
    {
        Log.w("------------" + key);
        if (key == (int)EventID.OnAddDiamondCount)
        {
            UpdateUI();
        }
        if (key == (int)EventID.OnWatchingAD)
        {
            if (param == null || param.Length != 1)
            {
                Log.w("Handle msg OnWatchingAD, but param pattern wrong!");
                return;
            }
            m_IsWatchingAd = (bool)param[0];
        }
        if (key == (int)EngineEventID.OnApplicationPauseChange)
        {
            // param[0] is taken as the pause flag. Pausing stamps the time, and resuming
            // recomputes the elapsed time so the countdown catches up.
            Log.w("-----------Game Unpause update time------------" + (bool)param[0]);
            bool isPause = (bool)param[0];
            if (isPause)
            {
                StampPlayTime();
            }
            else
            {
                if (m_LeftFreeSpinNum <= 0)
                {
                    CalcuteTime();
                    SetLeftSeconds();
                    UpdateUI();
                }

            }

        }
    }

    public void BeforeDestroy()
    {
        // Only the purchase event and the ad button listeners are removed here; the other events
        // are unregistered in OnClose.
        TSingleton<EventSystem>.S.UnRegister<SDKEventID>(SDKEventID.OnPurchaseSuccess, OnPurchaseSuccess);
        m_AdBtnWheel.onClick.RemoveAllListeners();
    }

    private void InitWheel()
    {
        // Integer division: 6 rows give 60 degrees each, while 7 give 51 and leave a 3-degree gap.
        // The root is turned by one step, so the node for row id k sits at (k - 1000) *
        // degreeOnEach, matching StartWheel's angle.
        int degreeOnEach = 360 / m_RewardCount;
        m_WheelItemRoot.localRotation = Quaternion.AngleAxis(degreeOnEach, this.transform.forward);
        for (int i = 0; i < m_RewardCount; i++)
        {
            GameObject wheelItem = GameObject.Instantiate(m_NodePrefeb.gameObject, m_WheelItemRoot.transform, false);
            wheelItem.transform.localPosition = Vector3.zero;
            wheelItem.transform.localScale = Vector3.one;
            wheelItem.transform.localRotation = Quaternion.Euler(0f, 0f, degreeOnEach * i);
            // Node i shows row 1001 + i, so row ids must be consecutive from 1001.
            TDLuckyWheel data = TDLuckyWheelTable.GetData(i + 1001);
            wheelItem.GetComponent<WheelNode>().SetReward(m_Loader, data);
        }
        // The prefab object itself is hidden after it has been cloned.
        m_NodePrefeb.gameObject.SetActive(false);

    }


    private void CancleTimer()
    {
        // Resetting the id to -1 lets CountDown start a fresh timer later.
        if (m_CountDownTimerId != -1)
        {
            TMonoSingleton<Timer>.S.Cancel(m_CountDownTimerId);
            m_CountDownTimerId = -1;
        }
    }

    private void UpdateUI()
    {
        // The diamond button follows the current balance. With free spins left, only the free
        // button shows. Otherwise the ad button is enabled while at least one charge is stored,
        // and at full charges the countdown text hides and the timer stops.
        if (m_CostDiamondCount > GameDataMgr.S.GetPlayerInfoData().m_DiamondCount)
        {
            m_DiamondBtn.interactable = false;
            m_DisableDiamondBg.enabled = true;
        }
        else
        {
            m_DiamondBtn.interactable = true;
            m_DisableDiamondBg.enabled = false;
        }
        if (m_LeftFreeSpinNum <= 0)
        {
            m_AdPlayRemainCountText.text = AdPlayWheelCount + "/" + m_LuckyWheelMaxCount;
            m_WheelBtnText.text = "免费";
            m_FreeBtn.gameObject.SetActive(false);
            SetAdFreeText(true);


            if (AdPlayWheelCount <= 0)
            {
                m_AdBtnWheel.interactable = false;
                m_DisableAdBtnBg.enabled = true;

            }
            else if (AdPlayWheelCount >= m_LuckyWheelMaxCount)
            {
                SetAdFreeText(false);
                CancleTimer();
                m_AdBtnWheel.interactable = true;
                m_DisableAdBtnBg.enabled = false;
            }
            else
            {
                m_AdBtnWheel.interactable = true;
                m_DisableAdBtnBg.enabled = false;
            }
        }
        else
        {
            m_AdBtnWheel.gameObject.SetActive(false);
            m_DiamondBtn.gameObject.SetActive(false);
            m_FreeBtn.gameObject.SetActive(true);
            m_DisableAdBtnBg.enabled = false;
            SetAdFreeText(false);
            m_WheelBtnText.text = "免费";
        }

    }

    private void SetAdFreeText(bool show)
    {
        m_LeftSecondsTipText.enabled = show;
        if (show)
        {
            m_LeftSecondsTipText.enabled = true;
            m_LeftSecondsNumText.text = Ixberex.DateFormatHelper.FormatTime(LeftSeconds);
        }
        else
        {
            m_LeftSecondsNumText.text = string.Empty;
        }
    }

    private void OnClickDiamondBtn()
    {
        AudioMgr.S.PlaySound(SoundButton.defaultClickSound);

        // Diamonds are taken by sending a negative amount on the add-diamond event, which this
        // class also handles to refresh its buttons.
        TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, -m_CostDiamondCount);
        StartWheel();

    }

    private void CountDown()
    {
        // Only one timer runs at a time, and none while charges are full or free spins remain.
        if (m_CountDownTimerId != -1 || AdPlayWheelCount >= m_LuckyWheelMaxCount || m_LeftFreeSpinNum > 0)
        {
            return;
        }
        m_CountDownTimerId = TMonoSingleton<Timer>.S.Post2Really(
            (count) =>
            {
                // Each tick shows and decrements the seconds while any remain. At zero it grants
                // one charge and restarts the full cooldown, stopping once the maximum is reached.
                // With a 1-hour cooldown, that is 3600 ticks per charge.
                if (LeftSeconds > 0)
                {
                    m_LeftSecondsNumText.text = Ixberex.DateFormatHelper.FormatTime(LeftSeconds);
                    Log.w("------count down------");
                    LeftSeconds--;
                }
                else
                {
                    AdPlayWheelCount++;
                    LeftSeconds = m_LuckyWheelCDTime * 3600;
                    if (AdPlayWheelCount >= m_LuckyWheelMaxCount)
                    {
                        CancleTimer();
                    }
                    UpdateUI();
                }
            },
            1f, -1
        );
    }

    private void OnClickWheel()
    {
        AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
        if (m_LeftFreeSpinNum <= 0)
        {
            // The charge is taken before the ad shows. OnAdFinishedEvent starts the spin only when
            // the ad reports both show and reward success.
            AdPlayWheelCount--;
            AdDisplayer.Builder()
           .SetOnAdShowResultCallback(OnAdFinishedEvent)
           .SetForceShow(true)
           .SetPlacementID("ShopReward")
           .Show("ShopPanel");
        }
        else
        {
            m_LeftFreeSpinNum--;
            // Saved at once so the used free spin persists across sessions.
            PlayerPrefs.SetInt("FreeSpinCount", m_LeftFreeSpinNum);
            StartWheel();
        }
        // Starts the refill countdown once free spins have run out; it returns early otherwise.
        CountDown();
        UpdateUI();
        // The ad button stays off until WheelComplete or a later UpdateUI enables it.
        m_AdBtnWheel.interactable = false;
    }

    private void SetBtnShow(bool show)
    {
        m_AdBtnWheel.gameObject.SetActive(show);
        m_DiamondBtn.gameObject.SetActive(show);
    }

    private void StartWheel()
    {
        m_LastRewardId = -1;
        SetBtnShow(false);
        m_FreeBtn.gameObject.SetActive(false);
        // A random value from RandomHelper.Range(0, 100) is mapped to a reward id by the table.
        // With 6 rows, id 1003 gives 3 * 60 = 180, so the wheel tweens to 3600 - 180 = 3420
        // degrees over 3.5 seconds.
        int rewardID = TDLuckyWheelTable.CalcReward(RandomHelper.Range(0, 100));
        int degreeOnEach = 360 / m_RewardCount;
        int rotateDegree = (rewardID - 1000) * degreeOnEach;
        this.transform.DORotate(new Vector3(0f, 0f, 3600 - rotateDegree), 3.5f, RotateMode.FastBeyond360).OnComplete(WheelComplete).SetEase(Ease.OutCirc);
        m_LastRewardId = rewardID;
    }

    private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            StartWheel();
        }
        UpdateUI();
    }

    private void OnPurchaseSuccess(int key, params object[] param)
    {
        m_LeftFreeSpinNum = PlayerPrefs.GetInt("FreeSpinCount", 1);
        UpdateUI();
    }

    private void WheelComplete()
    {
        Log.w("========complete========="+ m_LastRewardId);
        SetBtnShow(true);
        // Only ids above 1000 are table rows; -1 means no spin result is pending.
        if (m_LastRewardId > 1000)
        {
            TDLuckyWheel data = TDLuckyWheelTable.GetData(m_LastRewardId);
            List<RewardItem> rewardList = new List<RewardItem>();
          
            RewardItem rewardItem = new RewardItem((PlayerCoinRewardTrail.RewardType)data.type, data.GetRewardValue(), data.GetRewardProperty());
            rewardList.Add(rewardItem);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.PopRewardPanel, rewardList, (int)ResourceType.WheelReward, "Spin Award");
            // Each id is recorded once, so OnClose sets a boost flag per type however often it was
            // won.
            if (!m_GetRewardIdDic.ContainsKey(m_LastRewardId))
            {
                m_GetRewardIdDic.Add(m_LastRewardId, 1);
            }
        }
        m_AdBtnWheel.interactable = true;
        UpdateUI();
    }

    private void CalcuteTime()
    {
        // Sets m_AdTimeInterval to the whole seconds between UTC now and the saved stamp. A failed
        // parse gives 0, so the time is measured from 1970. If GetTimeStamp returns empty, the
        // previous interval is kept.
        string timeString = AdPlayLastTime;
        if (!string.IsNullOrEmpty(timeString))
        {
            System.DateTime time1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            string tick = UnityExtensions.GetTimeStamp();
            if (!string.IsNullOrEmpty(tick))
            {
                long timeStamp;
                long.TryParse(timeString, out timeStamp);

                DateTime currentTime = DateTime.UtcNow;
                DateTime lastTime = time1970.AddMilliseconds(timeStamp);
                m_AdTimeInterval = (int)(currentTime-lastTime).TotalSeconds;
            }
        }
    }

    private void SetLeftSeconds()
    {
        // Worked case with a 1-hour cooldown: LeftSeconds 600 and interval 8000 give -7400.
        // Crossing zero grants one charge, and 7400 / 3600 = 2 more, so 3 in all. The remainder
        // 200 leaves 3600 - 200 = 3400 seconds, unless the maximum is reached, in which case the
        // charges are capped and a full cooldown is stored.
        int capcityTime = LeftSeconds - m_AdTimeInterval;
        if (capcityTime < 0)
        {
            AdPlayWheelCount++;
            int times = Mathf.Abs(capcityTime) / (m_LuckyWheelCDTime*3600);
            int remainTime = Mathf.Abs(capcityTime) % (m_LuckyWheelCDTime * 3600);
        
            AdPlayWheelCount += times;
            if (AdPlayWheelCount >= m_LuckyWheelMaxCount)
            {
                AdPlayWheelCount = m_LuckyWheelMaxCount;
                LeftSeconds = m_LuckyWheelCDTime * 3600;
            }
            else
            {
                LeftSeconds = m_LuckyWheelCDTime * 3600 - remainTime;
            }
        }
        else
        {
            LeftSeconds = capcityTime;
        }
       
    }

    public void OnClose()
    {
        // A spin still turning ends now, so the prize it was paid for is given before the wheel
        // goes.
        this.transform.DOKill(true);
        // These are the events Init registered.
        TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnAddDiamondCount, HandEvent);
        TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnWatchingAD, HandEvent);
        TSingleton<EventSystem>.S.UnRegister<EngineEventID>(EngineEventID.OnApplicationPauseChange, HandEvent);

        // The time is stamped before the timer is cancelled, so the next Init catches up from this
        // moment.
        StampPlayTime();
        TMonoSingleton<Timer>.S.Cancel(m_CountDownTimerId);
        // Boost flags are set for each won boost type before Boost.OnClose runs.
        foreach (int rewardID in m_GetRewardIdDic.Keys)
        {
            TDLuckyWheel data = TDLuckyWheelTable.GetData(rewardID);
            if (data == null)
                continue;
            if (data.type == (int)PlayerCoinRewardTrail.RewardType.ShipBoost)
            {
                GetComponent<Boost>().m_IsShipBoost = true;
            }
            else if (data.type == (int)PlayerCoinRewardTrail.RewardType.HarborBoost)
            {
                GetComponent<Boost>().m_IsHarborBoost = true;
            }
        }
        GetComponent<Boost>().OnClose();

    }

    private void StampPlayTime()
    {
        // Stamps only once free spins are used up, because the catch-up in Init and on resume runs
        // only then.
        if (m_LeftFreeSpinNum <= 0)
        {
            AdPlayLastTime = UnityExtensions.GetTimeStamp();
        }
    }

    private void OnDestroy()
    {
        // The time is also stamped when the object is destroyed.
        StampPlayTime();
    }

}
