/*
 * Drives three buttons on the left of the game panel: a sea-monster button with a countdown label,
 * a mystery-shop button that hides itself when its countdown reaches zero, and a lucky-wheel
 * button. Events registered in Start show or hide the buttons and start the countdowns.
 * SetShowTime and SetMysteryShowTime each post a repeating scaled-time timer whose callback
 * rewrites the label. A timer id of -1 means no countdown is running, and the stored end times let
 * OnEnable resume countdowns that OnDisable cancelled. Button listeners are bound on each enable,
 * while event subscriptions last from Start to OnDestroy.
 */
using DG.Tweening;
using SydaTia.Game;
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePanelLeftBtnMgr : MonoBehaviour
{
    [SerializeField]
    private Button m_GuaiWuBtn;

    [SerializeField]
    private Text m_TxtGuaiWu;
    [SerializeField]
    private Button m_MysteryShopBtn;
    [SerializeField]
    private Text m_MysteryLabel;

    [SerializeField]
    private Button m_LuckyButton;


    #region sea monster

    /// <summary>
    /// The position sent with the camera rotation when the monster button is clicked; only the
    /// OnMonsterSpawned event sets it.
    /// </summary>
    private Transform m_MonsterTransform;
    #endregion

    #region timer
    /// <summary>
    /// -1 means no monster countdown. OnDisable cancels the timer without resetting this id, and
    /// that is how OnEnable knows a countdown was running.
    /// </summary>
    private int m_MonsterTimerId = -1;
    private int m_CountDown;
    /// <summary>
    /// Scaled time at which the monster countdown ends. With an end of 150 and a current time of
    /// 120.4, OnEnable resumes with CeilToInt(29.6) = 30 seconds.
    /// </summary>
    private float m_EndTime;

    private int m_MysteryTimerId = -1;
    private int m_MysteryCountDown;
    private float m_MysteryEndTime;
    #endregion


    #region rewards info
    private List<RewardItem> m_rewardItems = new List<RewardItem>();

    #endregion


    #region builtin methods

    /// <summary>
    /// Listeners are added here and all of them are removed in OnDisable, so each enable/disable
    /// cycle leaves exactly one listener per button. The countdowns that OnDisable cancelled go on
    /// with the time left; a shop offer that ran out meanwhile hides its button.
    /// </summary>
    void OnEnable()
    {
        m_GuaiWuBtn.onClick.AddListener(OnClickGuaiWuBtn);
        m_MysteryShopBtn.onClick.AddListener(OnClickMysteryShopBtn);
        m_LuckyButton.onClick.AddListener(OnLuckyBtnClick);
        // If the end time has already passed, the monster countdown does not restart, and the
        // button and label keep their last state.
        if (m_MonsterTimerId != -1 && m_EndTime > Timer.S.currentScaleTime)
        {
            SetShowTime(Mathf.CeilToInt(m_EndTime - Timer.S.currentScaleTime));
        }
        if (m_MysteryTimerId != -1)
        {
            if (m_MysteryEndTime > Timer.S.currentScaleTime)
            {
                SetMysteryShowTime(Mathf.CeilToInt(m_MysteryEndTime - Timer.S.currentScaleTime));
            }
            else
            {
                SetMysteryBtnActive(false);
            }
        }
    }

    private void OnLuckyBtnClick()
    {
        AudioMgr.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
        UIMgr.S.OpenPanel(UIID.LuckyWheelPanel);
    }

    private void OnClickMysteryShopBtn()
    {
        UIMgr.S.OpenPanel(UIID.MysteryShopPanel);
        // The shop button is hidden as soon as it is clicked, and its countdown stops.
        Timer.S.Cancel(m_MysteryTimerId);
        m_MysteryTimerId = -1;
        SetMysteryBtnActive(false);
    }
    private void Start()
    {
        EventSystem.S.Register(EventID.OnMonsterSpawned, HandleEvent);
        EventSystem.S.Register(EventID.OnMonsterKilled, HandleEvent);
        EventSystem.S.Register(EventID.OnMonsterLeave, HandleEvent);
        EventSystem.S.Register(EventID.OnOpenAtkSeaMonsterPanel, HandleEvent);
        EventSystem.S.Register(EventID.OnNewWorldUnlocked, HandleEvent);
        EventSystem.S.Register(EventID.OnTimeToShowMysteryShop, HandleEvent);
    }

    void OnDestroy()
    {
        EventSystem.S.UnRegister(EventID.OnMonsterSpawned, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnMonsterKilled, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnMonsterLeave, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnOpenAtkSeaMonsterPanel, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnNewWorldUnlocked, HandleEvent);
        EventSystem.S.UnRegister(EventID.OnTimeToShowMysteryShop, HandleEvent);
    }

    void OnDisable()
    {
        // The null check skips the cancel when no timer singleton is present, since Unity also
        // calls OnDisable when the object is destroyed.
        if ((null != Timer.S) && (m_MonsterTimerId != -1))
        {
            Timer.S.Cancel(m_MonsterTimerId);
        }
        if ((null != Timer.S) && (m_MysteryTimerId != -1))
        {
            Timer.S.Cancel(m_MysteryTimerId);
        }

        m_GuaiWuBtn.onClick.RemoveAllListeners();
        m_MysteryShopBtn.onClick.RemoveAllListeners();
        m_LuckyButton.onClick.RemoveAllListeners();
    }

    public void SetGuaiWuBtnActive(bool isActive)
    {
        // The button moves to the end of its parent's children, and so to last place in layout and
        // draw order, on every call. SetActive runs only when the state actually changes.
        m_GuaiWuBtn.transform.SetAsLastSibling();
        if (m_GuaiWuBtn.gameObject.activeSelf != isActive)
        {               
            m_GuaiWuBtn.gameObject.SetActive(isActive);
        }
    }

    public void SetMysteryBtnActive(bool isActive)
    {
        m_MysteryShopBtn.transform.SetAsLastSibling();
        if (m_MysteryShopBtn.gameObject.activeSelf != isActive)
        {               
            m_MysteryShopBtn.gameObject.SetActive(isActive);
        }
    }

    #endregion

    private void OnClickGuaiWuBtn()
    {
        AudioMgr.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
        // The camera is pointed at the stored monster position before the attack event is sent.
        EventSystem.S.Send(EventID.OnRotateToTargetPos, m_MonsterTransform.position);
        EventSystem.S.Send(EventID.OnStartAtkMonster);
    }

    #region religter event

    private void HandleEvent(int eventId, params object[] param)
    {
        switch ((EventID)eventId)
        {
            case EventID.OnMonsterSpawned:
                // The spawn event must carry the monster's Transform in param[0] and an int second
                // count in param[1]; any other types make these casts throw.
                m_MonsterTransform = (Transform)param[0];
                SetGuaiWuBtnActive(true);
                SetShowTime((int)param[1]);
                // OnMonsterIconShowed goes out only after the button is visible and its countdown
                // has started.
                EventSystem.S.Send(EventID.OnMonsterIconShowed);
                break;
            case EventID.OnMonsterKilled:
            case EventID.OnMonsterLeave:
                // Resetting the id to -1 stops OnEnable from resuming a countdown for a monster
                // that is gone.
                Timer.S.Cancel(m_MonsterTimerId);
                m_MonsterTimerId = -1;
                SetGuaiWuBtnActive(false);
                break;
            case EventID.OnOpenAtkSeaMonsterPanel:
                SetGuaiWuBtnActive(false);
                break;
            case EventID.OnNewWorldUnlocked:
                SetGuaiWuBtnActive(false);
                break;
            case EventID.OnTimeToShowMysteryShop:
                SetMysteryBtnActive(true);
                // Each mystery-shop offer lasts 90 seconds of scaled time.
                SetMysteryShowTime(90);
                break;

        }
    }

    #endregion

    /// <summary>
    /// Each call replaces the previous countdown, so a second spawn's timer alone writes the label.
    /// </summary>
    public void SetShowTime(int seconds)
    {
        // The label is written once with the full count straight away, so it is right before the
        // first tick. The end time is kept so that OnEnable can resume the countdown.
        Timer.S.Cancel(m_MonsterTimerId);
        m_CountDown = seconds;
        m_EndTime = Timer.S.currentScaleTime + seconds;
        SetGuaiWuTxtShow(0);
        m_MonsterTimerId = Timer.S.Post2Scale(SetGuaiWuTxtShow, 1, seconds);
    }

    private void SetGuaiWuTxtShow(int sum)
    {
        // The label shows the start count minus the value the timer passes in, for example 90 - 0
        // = 90 at setup.
        m_TxtGuaiWu.text = DigitMgr.S.GetCountDownBySum(m_CountDown - sum);
    }

    #region show mystery shop
    public void SetMysteryShowTime(int seconds)
    {
        Timer.S.Cancel(m_MysteryTimerId);
        m_MysteryCountDown = seconds;
        m_MysteryEndTime = Timer.S.currentScaleTime + seconds;
        SetMysteryTxtShow(0);
        m_MysteryTimerId = Timer.S.Post2Scale(SetMysteryTxtShow, 1, seconds);
    }

    private void SetMysteryTxtShow(int sum)
    {
        m_MysteryLabel.text = DigitMgr.S.GetCountDownBySum(m_MysteryCountDown - sum);
        // With a 90-second offer, the button hides once the passed value reaches 90. Any positive
        // remainder shows the button again.
        if (m_MysteryCountDown - sum <= 0)
        {
            SetMysteryBtnActive(false);
        }else
        {
            SetMysteryBtnActive(true);
        }
    }
    #endregion
}
