/*
 * Shows the unlock panel body for one harbor. Show computes the discounted cost, fills the texts
 * and map icon, and decides whether the main button is usable. The main button either pays the
 * full cost to unlock or, when the harbor is already unlocked, sends a collect-reward event. A
 * second button shows a reward ad and, on success, unlocks for half the cost. Both paths send
 * events, hide the body and close the UnlockHarborPanel, while Update keeps the half-cost button
 * in step with gold and ad readiness each frame; Init wires the listeners and hides the body
 * before any Show.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UnlockHarborPanelBody : EventObj
    {
        [SerializeField] GameObject m_ObjGoldEnable;
        [SerializeField] GameObject m_ObjGoldDisEnable;
        [SerializeField] Image m_BigBg;
        [SerializeField] Image m_ImgMapIcon;
        [SerializeField] Image m_imgUpgradeBtn;
        [SerializeField] Text m_HarborName;
        [SerializeField] Text m_Desc;
        [SerializeField] Text m_TxtCost;
        [SerializeField] Button m_BtnUpgrade;
        [SerializeField] Button m_BtnMask;
        [SerializeField] Text m_TxtLeftRatio;
        [SerializeField] Text m_TxtRightRatio;
        [SerializeField] PopButton m_PopButton;

        [SerializeField] GameObject m_Percentage;
        [SerializeField] Text m_GoldRewardText;

        [SerializeField] Text m_HalfCostText;
        [SerializeField] Button m_HalfUpgrdeButton;
        [SerializeField] Image m_HalfUpgradeImage;

        int m_HarborId;
        bool m_IsSelected;
        /// <summary>
        /// Discounted unlock cost set by SetWidget; the full-price and half-price paths both derive
        /// their gold checks and deductions from it.
        /// </summary>
        long m_Cost;

        /// <summary>
        /// Set by each Show; when true the main button collects the reward instead of unlocking.
        /// </summary>
        bool m_HasUnlocked = false;

        public void Init()
        {
            // Listeners are only added here, so a second call to Init would stack duplicate
            // handlers on each button.
            m_BtnUpgrade.onClick.AddListener(() =>
            {
                if (m_HasUnlocked)
                {
                    CollectReward();
                    return;
                }

                HandleUnlock();
            });
            m_BtnMask.onClick.AddListener(() =>
            {
                OnBtnMaskClick();
            });
            m_HalfUpgrdeButton.onClick.AddListener(() =>
            {
                // The half-cost unlock only starts when the Reward0 ad is ready; otherwise the
                // click does nothing.
                bool isReady = AdsMgr.S.GetAdInterface("Reward0").isAdReady;
                if (isReady)
                {
                    AdDisplayer.Builder().SetPlacementID("ShopReward").SetOnAdShowResultCallback(OnADShowCallBack).Show("UnlockIslandHalfCost");
                }
            });
            Hide();
        }

        void OnADShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                // A multiplier of 2 halves the deduction, so an ad view pays m_Cost / 2 in gold.
                HandleUnlock(2);
            }
        }

        public void OnBtnMaskClick()
        {
            // Returns when already hidden, so further mask clicks do not schedule the close again.
            if (!gameObject.activeSelf)
            {
                return;
            }
            this.CallWithDelay(() =>
            {
                Hide();
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.UnlockHarborPanel);
            }, -1);
        }

        /// <summary>
        /// Show this body
        /// </summary>
        public void Show(int harborId, bool hasUnlocked)
        {
            m_HasUnlocked = hasUnlocked;
            gameObject.SetActive(true);
            m_HarborId = harborId;
            SetWidget();

            bool goldIsEnough = CheckGoldEnough();
            // An unlocked harbor always gets an active button, since collecting needs no gold.
            goldIsEnough = m_HasUnlocked || goldIsEnough;

            SetUpgradeBtn(goldIsEnough);

            SetMapIcon();
        }

        void SetMapIcon()
        {
            int mapIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            // Example: harbor 1003 on map index 2 gives 1003 % 1000 - 1 = 2, formatted as 02, so
            // the sprite name is Map2Icon02.
            string mapIconName = $"Map{ mapIndex }Icon{(m_HarborId % 1000 - 1).ToString("D2")}";
            m_ImgMapIcon.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(mapIconName);
            SetLeftRightRatio();
        }

        void SetLeftRightRatio()
        {
            int unlockRatio = GameDataMgr.S.GetAreaUnlockedData().m_UnlockAddRatio;
            m_TxtLeftRatio.text = unlockRatio.ToString() + "%";
            // The right text shows the ratio after this unlock adds
            // AreaUnlockData.UNLOCK_ADD_RATIO to the current one.
            m_TxtRightRatio.text = (unlockRatio + AreaUnlockData.UNLOCK_ADD_RATIO).ToString() + "%";
        }

        void SetWidget()
        {
            long harborUnlockCost = TDHarborTable.GetHarborUnlockCost(m_HarborId);
            float discount = GameDataMgr.S.GetTalentData().GetIslandUnlockDiscountScale();
            // Example: a cost of 1000 with a discount of 0.2 gives 800; the cast to long drops any
            // fraction.
            m_Cost = (long)(harborUnlockCost * (1 - discount));

            m_HarborName.text = TDLanguageTable.Get(TDHarborTable.GetHarborUnlockName(m_HarborId));
            m_TxtCost.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_Cost);
            // Integer division: a cost of 801 shows 400 on the half-price button.
            m_HalfCostText.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_Cost / 2);

            m_Desc.text = TDLanguageTable.Get(TDHarborTable.GetHarborUnlockDesc(m_HarborId));
            m_GoldRewardText.text = TDHarborTable.GetHarborGoldReward(m_HarborId).ToString() + "/sec";

            // Already unlocked: the percentage display is hidden and the cost text is replaced by
            // the collect label.
            if (m_HasUnlocked)
            {
                m_Percentage.SetActive(false);
                m_TxtCost.text = TDLanguageTable.Get("IslandPanelCollectButton");
            }
        }

        /// <summary>
        /// Collect gold reward for unlocked island
        /// </summary>
        void CollectReward()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnCollectHarborReward, m_HarborId);
            Hide();
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.UnlockHarborPanel);
        }

        /// <summary>
        /// Hide this body
        /// </summary>
        void Hide()
        {
            if (m_BigBg != null)
            {
                m_BigBg.gameObject.SetActive(false);
            }

            this.gameObject.SetActive(false);
        }

        void HandleUnlock(int base_mul = 1)
        {
            try
            {
                // Gold is deducted before the unlocked event is sent; if any step throws, the
                // remaining steps are skipped and only the stack trace is logged.
                CalculateCost(base_mul);
                m_Percentage.SetActive(false);
                SendEvent(EventID.OnHarborUnlocked, m_HarborId);
                Hide();
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.UnlockHarborPanel);
                DataAnalysisMgr.S.CustomEventLifeCircleSingle("HarborUnlocked:" + m_HarborId);
                // The success panel only opens once guide 5 is finished, one second later,
                // scheduled on the GameplayMgr component rather than on this body, which Hide has
                // just deactivated.
                if (TMonoSingleton<GuideMgr>.S.IsGuideFinish(5))
                {
                    TMonoSingleton<GameplayMgr>.S.GetComponent<MonoBehaviour>().CallWithDelay(() =>
                    {
                        TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.HarborUnlockSuccessPanel, null, m_HarborId);
                    }, 1.0f);
                }
            }
            catch (Exception exception)
            {
                Log.e("Error when HandleUnlock : " + exception.StackTrace);
            }
        }

        void SetUpgradeBtn(bool goldIsEnough)
        {
            // The enabled-gold object is always shown; affordability shows only through the grey
            // or normal sprite and the two enabled flags.
            m_ObjGoldEnable.SetActive(true);
            m_ObjGoldDisEnable.SetActive(false);
            m_imgUpgradeBtn.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(goldIsEnough ? "ShipBuy_btn2" : "Shop_tpbgGray");
            m_BtnUpgrade.enabled = goldIsEnough;
            m_PopButton.enabled = goldIsEnough;
        }

        void CalculateCost(int _mul = 1)
        {
            // Sends a negative amount; C# division truncates toward zero, so a cost of 801 with
            // _mul 2 sends -400.
            SendEvent(EventID.OnAddGoldCount, -m_Cost / _mul);
        }

        bool CheckGoldEnough(int _mul = 1)
        {
            long countGold = GameDataMgr.S.GetPlayerInfoData().GetGoldCount();
            return countGold >= m_Cost / _mul;
        }

        protected override void SetInterestEvent()
        {
        }

        bool isShow = true;

        void Update()
        {
            try
            {
                // Checks gold against half the cost, matching what the ad path deducts.
                bool gold_is_enough = CheckGoldEnough(2);
                bool ad_is_ready = AdsMgr.S.GetAdInterface("Reward0").isAdReady;
                // Comparison binds before &&, so this returns only when gold covers half the cost
                // and ad readiness equals the cached isShow; in every other case the button and
                // sprite are reapplied.
                if (isShow == ad_is_ready && gold_is_enough)
                {
                    return;
                }
                // The half-cost button is usable only when an ad is ready and gold covers half the
                // cost.
                m_HalfUpgrdeButton.enabled = ad_is_ready && gold_is_enough;
                isShow = ad_is_ready && gold_is_enough;
                m_HalfUpgradeImage.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(isShow ? "ShipBuy_btn3" : "Shop_tpbgGray");
            }
            catch (Exception exception)
            {
                Log.e("Error when update in UnlockHarborPanelBody : " + exception.StackTrace);
            }
        }
    }
}
