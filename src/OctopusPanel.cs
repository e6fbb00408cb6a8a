/*
 * Drives the popup shown when an octopus fight ends, in one of two modes picked by the first open
 * argument: an escape view offering extra attack time for a rewarded ad, or a reward view listing
 * gold, diamonds, fight time and damage. Rewards are computed on each open from the passed
 * MonsterController and the talent drop scale. They are then granted at x1, or at x3 after a
 * rewarded ad, through two animations that fly to the top bar. The panel closes itself when the
 * reward-animation completion event arrives, after an ad grants time, or when the player flees.
 * Claiming or fleeing also tells MonstersMgr the monster is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

public class OctopusPanel : AbstractPanel
{
    [SerializeField] Button closeButton;
    [SerializeField] Transform m_HideRoot;
    [SerializeField] RewardAnimation m_DiamondAnim;
    [SerializeField] RewardAnimation m_CoinAnim;
    [Header("GetRewardPanel")]
    [SerializeField] GameObject m_RewardPanel;
    [SerializeField] Text m_GoldText;
    [SerializeField] Text m_DiamondText;
    [SerializeField] Text m_DrawText;
    [SerializeField] Text m_AdDoubleText;
    [SerializeField] Text m_KillTimeTileText;
    [SerializeField] Text m_KillTimeText;
    [SerializeField] Text m_HurtTitleText;
    [SerializeField] Text m_HurtNumText;
    [SerializeField] Button m_GetRewardButton;
    [SerializeField] Button m_AdDoubleButton;

    [Header("AddTimePanel")]
    [SerializeField] GameObject m_EscapePanel;
    [SerializeField] Text m_AddTimerText;
    [SerializeField] Text m_DiscribText;
    [SerializeField] Text m_FreeText;
    [SerializeField] Button m_AddTimerButton;

    /// <summary>
    /// Read from the monster table on every access, so the button label and the granted time both
    /// use the current table value.
    /// </summary>
    private int m_AddTime
    {
        get
        {
            return TDMonsterNewTable.GetExtraAtkTime((int)MonsterController.MonsterType.Octopus);
        }
    }

    /// <summary>
    /// Set from args[1] on each open; every button handler and ad callback acts on it, so they work
    /// only after OnPanelOpen has run.
    /// </summary>
    private MonsterController m_MonsterController;

    /// <summary>
    /// Talent-scaled rewards from CalcuteData, multiplied again by the chosen scale in AddReward.
    /// </summary>
    private long m_GoldReward;
    private int m_DiamondReward;

	protected override void OnUIInit()
	{
		base.OnUIInit();
        SetWidget();
        // Closing without a reward makes the monster flee and clears the spawn before the panel
        // closes.
        closeButton.onClick.AddListener(() => {
            m_MonsterController.PlayerMonsterFlee();
            ResetMonsterSpawn();
            CloseSelfPanel();
        });
        m_AddTimerButton.onClick.AddListener(()=>{
            bool isReady = AdsMgrExtend.S.AdsIsReadyByName("AddPKTime");
            // If the ad is not ready, the panel just closes without granting time.
            if (isReady)
            {
                AdDisplayer.Builder()
                
                    .SetOnAdShowResultCallback(OnAdAddTimeFinishedEvent)
                    .SetForceShow(true)
                    .SetPlacementID("ShopReward")
                    .Show("PlayADToAddTimeInMonsterPanel");
            }
            else
            {
                Log.w("Reward0 =" + isReady);
                CloseSelfPanel();
            }
        });

        // Plain claim: zooms the camera out, frees the spawn and grants rewards at scale 1.
        m_GetRewardButton.onClick.AddListener(()=>
        {
            CameraZoomOut();
            ResetMonsterSpawn();
            GetReward(1);
        });
        m_AdDoubleButton.onClick.AddListener(() =>
        {

            // An ad that is not ready only logs; the panel stays open so the player can still take
            // the plain reward.
            bool isReady =AdsMgrExtend.S.AdsIsReadyByName("OctpusPanel");
            if (isReady)
            {
                AdDisplayer.Builder()
                    .SetOnAdShowResultCallback(OnAdFinishedEvent)
                    .SetForceShow(true)
                    .SetPlacementID("ShopReward")
                    .Show("PlayADInMonsterPanel");
            }
            else
            {
                Log.w("Reward0 =" + isReady);
            }
        });
	}

    /// <summary>
    /// Builds one diamond and one gold RewardItem scaled by the multiplier and flies them from
    /// local x -100 (gold) and +100 (diamond) to the top bar counters. The diamond amount is
    /// widened to long before multiplying, so 5 diamonds at scale 3 give 15.
    /// </summary>
    void AddReward(int scale)
    {

        var diamondReward = new RewardItem(PlayerCoinRewardTrail.RewardType.Diamond, (long)m_DiamondReward * scale, 0, 0);
        var coinReward = new RewardItem(PlayerCoinRewardTrail.RewardType.Gold, m_GoldReward * scale, 0, 0);
        m_CoinAnim.gameObject.SetActive(true);
        m_DiamondAnim.gameObject.SetActive(true);
        m_DiamondAnim.transform.localPosition = Vector3.right * 100;
        m_CoinAnim.transform.localPosition = Vector3.right * -100;
        m_CoinAnim.ShowAnimtion(TopUIPanelMgr.S.GetTopUIPanel().GetCoinAddEffEndPos(), coinReward);
        m_DiamondAnim.ShowAnimtion(TopUIPanelMgr.S.GetTopUIPanel().GetDiamondAddEffEndPos(), diamondReward);
    }

    void OnAdAddTimeFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            // Time is added only when the ad was shown and the reward confirmed; anything else is
            // just logged and the escape view stays up.
            m_MonsterController.AddAtkTime(m_AddTime);
            CloseSelfPanel();
        }
        else
        {
            Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
        }
    }

    void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            CameraZoomOut();
            ResetMonsterSpawn();
            // Scale 3 matches the X3 label set in OnPanelOpen.
            GetReward(3); 
        }
        else
        {
            Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
        }
    }
    void SetWidget()
    {
        m_DrawText.GetComponent<AutoTranslation>().SetKey("BattleWinPanel_BtnOK");
        m_DiscribText.GetComponent<AutoTranslation>().SetKey("BattleLosePanel_ADText");
        m_FreeText.GetComponent<AutoTranslation>().SetKey("BoostPanel_FreeButton");
        m_KillTimeTileText.GetComponent<AutoTranslation>().SetKey("BattleWinPanel_TimeText");
        m_HurtTitleText.GetComponent<AutoTranslation>().SetKey("BattleWinPanel_DamageText");
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        // The reward-animation completion event is registered here, so either reward path ends by
        // closing the panel.
        EventSystem.S.Send(EventID.OnMonsterTimePanelOpen);
        RegisterEvent(EventID.OnRewardShowAnimCompplete, ShowAnimComplete);
        m_CoinAnim.gameObject.SetActive(false);
        m_DiamondAnim.gameObject.SetActive(false);
        m_HideRoot.gameObject.SetActive(true);

        // args[1] must be the MonsterController and args[0] a bool; a missing or wrong-typed
        // argument throws here or at the cast below.
        m_MonsterController = (MonsterController)args[1];
        CalcuteData();

        // True selects the escape view with the time bonus, so a table value of 30 shows "+30s";
        // false selects the reward view and plays the win sound.
        if ((bool)args[0] == true)
        {
            ShowPanel(true);
            m_AddTimerText.text = "+" + m_AddTime.ToString() + "s";
        }
        else
        {
            ShowPanel(false);
            m_AdDoubleText.text = "X3";
            m_GoldText.text = DigitMgr.S.GetShowFormatDigitSumSign(m_GoldReward);
            m_DiamondText.text = "x" + DigitMgr.S.GetShowFormatDigitSumSign(m_DiamondReward);
            m_KillTimeText.text = DateFormatHelper.FormatTime((int)MonstersMgr.S.TotalAttackTime);
            m_HurtNumText.text = MonstersMgr.S.CurMousterHP.ToString();
            PlaySuccessSound();
        }
    }
    void ShowAnimComplete(int key, params object[] param)
    {
        CloseSelfPanel();
    }
    /// <summary>
    /// 打完怪物获奖励成功
    /// </summary>
    void PlaySuccessSound()
    {
        TMonoSingleton<AudioMgr>.S.Stop(AudioUnitID.MUSIC_MONSTERBATTLE);
        // The battle music stops, and once the level-up sound finishes the callback restarts the
        // background music.
        TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_PLAYERLEVELUP), false, (t) => { TSingleton<MusicMgr>.S.PlayBgMusic(); });
    }

    void GetReward(int scale)
    {
        // Hides the panel contents so only the flying reward icons remain until the animation
        // event closes the panel.
        m_HideRoot.gameObject.SetActive(false);
        AddReward(scale);
        int curCount = GameDataMgr.S.GetPlayerInfoData().GetMonsterKilledCount((int)MonsterController.MonsterType.Octopus, 1);
    }
    void CalcuteData()
    {
        m_GoldReward = m_MonsterController.GetKilledGoldReward();
        m_DiamondReward = m_MonsterController.GetKiledDiamondReward();
        float talentDrop = GameDataMgr.S.GetTalentData().GetMonsterDropScale();
        // Talent scale is applied as a bonus fraction: 1000 gold with a scale of 0.2 becomes 1200,
        // and 7 diamonds become 8 because the int cast truncates 8.4.
        m_GoldReward = (long)(m_GoldReward * (1 + talentDrop));
        m_DiamondReward = (int)(m_DiamondReward * (1 + talentDrop));
    }

    void ShowPanel(bool isEscape)
    {
        m_EscapePanel.SetActive(isEscape);
        m_RewardPanel.SetActive(!isEscape);
    }

    void CameraZoomOut()
    {
        // Zooms out now and clears the forced zoom-in flag one second later.
        this.CallWithDelay(() =>
        {
            TMonoSingleton<MainCamera>.S.IsForceZoomIn = false;
        }, 1f);
        TMonoSingleton<MainCamera>.S.ZoomOut();
    }
    void ResetMonsterSpawn() {
        MonstersMgr.S.MonsterGone();
    }
}
