/*
 * Shows the offline-earnings popup. On each show it totals the offline gold from every ship at
 * sea, then lets the player take it once, or three times over by watching a rewarded ad or paying
 * diamonds. Init wires the fixed buttons, while OnShow recomputes m_Reward and rebuilds the
 * diamond button for the current balance. Every path ends in HideAndGetReward, which sends
 * OnAddOfflineReward with m_Reward. On the tripled paths a count-up coroutine first raises
 * m_Reward to the tripled total, and the event fires 1.5 s later. The panel also registers as a
 * touch observer while enabled.
 */
using System.Collections;
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class PopEarnPanelBody : EventObj, IInputObserver
    {
        #region Serialize Field

        [SerializeField] private Button m_BtnAdToDouble;
        [SerializeField] private Button m_BtnMask;
        [SerializeField] private Button m_BtnDiamond;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Text m_TextReward;
        [SerializeField] private Text m_MultierLabel;
        [SerializeField] private Image m_DisableBtnImage;
        [SerializeField] private Text m_CostDiamondText;
        #endregion
        /// <summary>
        /// Read from the global config on every access and cast to int. The same value feeds the
        /// cost label and the deduction sent on purchase.
        /// </summary>
        private int DiamondCost
        {
            get { return (int)TDGlobalConfigTable.GetTribleOfflineIncomeDiamond(); }
        }
        /// <summary>
        /// Offline gold for the current show. CalculateReward sets it, UpdateGoldCountText
        /// overwrites it step by step, and it is the value sent with OnAddOfflineReward.
        /// </summary>
        private long m_Reward;
        /// <summary>
        /// Adds listeners to the ad, mask and close buttons. The diamond button is left to
        /// InitWidgets because its action depends on the balance at show time.
        /// </summary>
        public void Init()
        {
            m_CostDiamondText.text = DiamondCost.ToString();

            m_BtnAdToDouble.onClick.AddListener(() =>
            {
                // Readiness is checked first. When no ad is ready, the click only logs a warning
                // and the panel stays open.
                var isAdsReady = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName("OfflineReward");
                if (isAdsReady)
                {
                    // Forces the ad to show and reports back to OnAdFinishedEvent, which triples
                    // the reward only for an ad that was shown and rewarded.
                    AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).SetForceShow(true).SetPlacementID("ShopReward").Show("PlayADInPopEarnPanel");

                }
                else
                {
                    Log.w("Reward0 ="+ isAdsReady);
                }
            });
            // Tapping the mask or the close button takes the plain reward (scale 1) once
            // CallWithDelay runs its callback.
            m_BtnMask.onClick.AddListener(() =>
            {
                this.CallWithDelay(() =>
                {
                    HideAndGetReward(1);
                });
            });
            m_BtnClose.onClick.AddListener(() =>
            {
                this.CallWithDelay(() =>
                {
                    HideAndGetReward(1);
                });
            });
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // Both flags must be true. A skipped or failed ad only logs its result and leaves the
            // panel open, so the other options stay available.
            if (isShowSuccess && isRewardSuccess)
            {
                HideAndGetReward(3);
            }
            else
            {
                Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess +
                      "  rewardID=" + rewardID);
            }
        }


        /// <summary>
        /// time is the offline duration passed in by the caller. The reward must be computed before
        /// InitWidgets, which prints m_Reward.
        /// </summary>
        public void OnShow(int time)
        {
            CalculateReward(time);
            InitWidgets();
        }

        /// <summary>
        /// 计算奖励
        /// </summary>
        private void CalculateReward(int time)
        {
            // Starts at 1, so the result is 1 even when no ship is at sea.
            long total = 1;

            // 所有在航行中的船产的收益的总和
            ShipInUseData shipData = GameDataMgr.S.GetShipInUseData();
            foreach (ShipInUseData.ShipInUseItem shipInUseItem in shipData.m_ShipInWorldList)
            {
                float incomeScale = TMonoSingleton<ShipsMgr>.S.GetExtraIncomeScaleOffLine();
                int maxTime = TDLevelTable.GetData(GameDataMgr.S.GetPlayerInfoData().Level).offlineTimeLimit;
                // Clamps time to the player level's offline cap; for example, 90000 with a cap of
                // 28800 uses 28800.
                time = time < maxTime ? time : maxTime;

                TDShip tdShip = TDShipTable.GetShipData(shipInUseItem.m_ShipId);
                // Per-ship income is read from the ship's incomeArray at the current world index.
                long currentShipGold =
                    tdShip.GetDataInWorld<int>(tdShip.incomeArray, GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
                // Each ship adds income × 0.16 × (1 + scale) × time, cut to a whole number. For
                // example, income 100, scale 0.5 and time 60 give 16 × 1.5 × 60 = 1440.
                total += ((long)((currentShipGold * 0.16) * (1 + incomeScale) * time));
            }

            m_Reward = total;
        }

        /// <summary>
        /// Runs on every OnShow and resets the ad and diamond buttons, shown and with the enabled
        /// look, before checking affordability.
        /// </summary>
        private void InitWidgets()
        {
            m_BtnAdToDouble.gameObject.SetActive(true);
            m_BtnDiamond.gameObject.SetActive(true);
            // Restored here because a previous show may have hidden both bonus buttons after a
            // tripled claim, or switched on the disabled look.
            m_BtnDiamond.interactable = true;
            m_DisableBtnImage.enabled = false;
            m_BtnDiamond.GetComponent<PopButton>().enabled = true;

            // Prints the untripled reward in the shared short digit format.
            m_TextReward.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_Reward);


            // The last show's listener is removed before this show's one is added.
            m_BtnDiamond.onClick.RemoveAllListeners();
            // When affordable, a click deducts DiamondCost by sending a negative OnAddDiamondCount
            // and claims the tripled reward. Otherwise the button shows the disabled overlay, its
            // PopButton is turned off and a click only plays the warning sound.
            if (CheckButtonEnable())
            {
                m_BtnDiamond.onClick.AddListener(() =>
                {
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));
                    GameDataMgr.S.SendEvent(EventID.OnAddDiamondCount, -DiamondCost);
                    HideAndGetReward(3);
                });
            }
            else
            {
                m_DisableBtnImage.enabled = true;
                m_BtnDiamond.GetComponent<PopButton>().enabled = false;
                m_BtnDiamond.onClick.AddListener(() =>
                {
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_WARNING, string.Empty));
                });
            }
        }

        /// <summary>
        /// True when the balance covers the cost. An equal balance counts: cost 50 with 50 diamonds
        /// enables the button.
        /// </summary>
        private bool CheckButtonEnable()
        {
            if(DiamondCost > GameDataMgr.S.GetPlayerInfoData().m_DiamondCount)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scale 1 sends the event at once. Any larger scale hides both bonus buttons, animates the
        /// xN label and counts the text up to m_Reward × scale, then sends the event after 1.5 s.
        /// </summary>
        private void HideAndGetReward(int scale)
        {        
            if (scale > 1)
            {
                m_BtnAdToDouble.gameObject.SetActive(false);
                m_BtnDiamond.gameObject.SetActive(false);
                m_MultierLabel.text = "x" + scale;
      
                // StartCoroutine needs an active object; when the object is inactive, the count-up
                // is not started.
                if(this.gameObject.activeSelf)
                {
                    StartCoroutine(UpdateGoldCountText(scale));
                }
                // The label grows to 1.5 over 0.3 s. From 0.3 s it rises to local y 10 over 1.2 s
                // while fading out over 1.3 s, so the sequence ends at 1.6 s.
                Sequence seq = DOTween.Sequence();
                seq.Append(m_MultierLabel.transform.DOScale(1.5f, 0.3f))
                    .Insert(0.3f, m_MultierLabel.transform.DOLocalMoveY(10, 1.2f))
                    .Insert(0.3f, m_MultierLabel.DOFade(0, 1.3f));

                // The 1.5 s wait outlasts the count-up's one-second loop, which sets m_Reward to
                // the multiplied total at its end; the event sends whatever m_Reward holds then.
                TMonoSingleton<Timer>.S.Post2Scale(v =>
                {
                    SendEvent(EventID.OnAddOfflineReward, m_Reward);
                }, 1.5f);
            }
            else
            {
                SendEvent(EventID.OnAddOfflineReward, m_Reward);
            }
        }

        /// <summary>
        /// Touch callbacks are received only while the panel is enabled.
        /// </summary>
        void OnEnable() { TMonoSingleton<InputMgr>.S.AddTouchObserver(this); }
        void OnDisable()
        {
            if (TMonoSingleton<InputMgr>.S != null)
                TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
        }

        /// <summary>
        /// Animates m_TextReward from m_Reward to m_Reward × mul over one second of timer time,
        /// writing each step back into m_Reward.
        /// </summary>
        private IEnumerator UpdateGoldCountText(int mul)
        {
            yield return null;
            // Pulses the text up to 1.3 and back, one second each way.
            SetTxtGoldTrsScaleChange(m_TextReward.transform, 1.3f, 1);
            long goldCount = m_Reward * mul;
            // The new sign comes from the final total's digit count. When it differs from the
            // starting sign, the sign is worked out again for each value shown.
            string newGoldSumSign = TSingleton<DigitMgr>.S.GetShowDigitSignByLength(goldCount.ToString().Length);
            float beginTime = TMonoSingleton<Timer>.S.currentScaleTime;
            string oldGoldSumSign = TSingleton<DigitMgr>.S.GetShowDigitSignByLength(m_Reward.ToString().Length);
            long oldGoldShowSum = TSingleton<DigitMgr>.S.GetShowDigitSum(m_Reward);
            // The amount to add over the run: a reward of 1000 with mul 3 gives 2000, so halfway
            // through the text shows 1000 + 1000 = 2000.
            long chaZhi = goldCount - m_Reward;
            float progress = 0;
            long startGoldSum = m_Reward;
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            // Loops while elapsed timer time is at most one second, taking one step per end of
            // frame.
            while (TMonoSingleton<Timer>.S.currentScaleTime - beginTime <= 1.0f)
            {
                progress = Mathf.Clamp01((TMonoSingleton<Timer>.S.currentScaleTime - beginTime) / 1.0f);
                long changeValue = (long)(chaZhi * progress);
                m_Reward = startGoldSum + changeValue;

                oldGoldShowSum = TSingleton<DigitMgr>.S.GetShowDigitSum(m_Reward);
                if (newGoldSumSign.Equals(oldGoldSumSign))
                {
                    SetGoldShow(oldGoldShowSum, oldGoldSumSign);
                }
                else
                {
                    oldGoldSumSign = TSingleton<DigitMgr>.S.GetShowDigitSignByLength(m_Reward.ToString().Length);
                    oldGoldShowSum = TSingleton<DigitMgr>.S.GetShowDigitSum(m_Reward);
                    SetGoldShow(oldGoldShowSum, oldGoldSumSign);
                }
                yield return wait;
            }
            // After the loop m_Reward is set exactly to the target, because the last step's
            // progress can fall short of 1.
            m_Reward = goldCount;
            oldGoldShowSum = TSingleton<DigitMgr>.S.GetShowDigitSum(m_Reward);
            if (newGoldSumSign.Equals(oldGoldSumSign))
            {
                SetGoldShow(oldGoldShowSum, oldGoldSumSign);
            }
            else
            {
                oldGoldSumSign = TSingleton<DigitMgr>.S.GetShowDigitSignByLength(m_Reward.ToString().Length);
                oldGoldShowSum = TSingleton<DigitMgr>.S.GetShowDigitSum(m_Reward);
                SetGoldShow(oldGoldShowSum, oldGoldSumSign);
            }
            yield break;
        }
        /// <summary>
        /// Kills running tweens and resets the scale first, so a repeated call starts from 1
        /// instead of stacking on a half-finished pulse. The return leg is chained in OnComplete.
        /// </summary>
        private void SetTxtGoldTrsScaleChange(Transform trsChange, float maxScale, float timeInterval)
        {
            trsChange.DOKill();
            trsChange.localScale = Vector3.one;
            trsChange.DOScale(Vector3.one * maxScale, timeInterval).OnComplete(
                () =>
                {
                    trsChange.DOScale(Vector3.one, timeInterval);
                });
        }
        private void SetGoldShow( long showGoldSum, string showGoldSing="")
        {
            // N0 prints the whole number with group separators and no decimals, followed by the
            // suffix.
            m_TextReward.text = string.Format("{0:N0}{1}", showGoldSum, showGoldSing);
        }

        #region implemented abstract members of EventObj
        protected override void SetInterestEvent() { }
        #endregion

        #region implemented abstract members of IInputObserver
        public void On_Drag(HedgehogTeam.EasyTouch.Gesture gesture, bool isTouchStartFromUI)
        {

        }

        public void On_LongTap(HedgehogTeam.EasyTouch.Gesture gesture)
        {

        }

        public void On_TouchDown(HedgehogTeam.EasyTouch.Gesture gesture)
        {

        }

        public void On_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            if(!gameObject.activeSelf)
            {
                return;
            }
        }

        public void On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture)
        {

        }

        #endregion
    }
}
