/*
 * Shows what unlocking a harbor gave: its translated name, the exp and TP gains, the online income
 * rate before and after, and the harbor's gold per second. OnPanelOpen takes the harbor id from
 * args[0] and fills every text. The close and mask buttons share one close path. That path first
 * sends an event if every harbor is now unlocked, then tries an interstitial ad. The panel closes
 * from the ad callback, or at once when there is no ad builder or the ad code throws.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class HarboUnlcokSuccessPanel : AbstractPanel
    {
        #region inspector members

        [SerializeField] Button m_MaskBtn;
        [SerializeField] Button m_CloseBtn;
        [SerializeField] Text m_Title;
        [SerializeField] Text m_HarborName;
        [SerializeField] Text m_Exp;
        [SerializeField] Text m_ExpValue;
        [SerializeField] Text m_TP;
        [SerializeField] Text m_TPValue;
        [SerializeField] Text m_OnlineRate;
        [SerializeField] Text m_OnlineRateOriginValue;
        [SerializeField] Text m_OnlineRateNewValue;
        [SerializeField] Text m_OnlineRevenue;
        [SerializeField] Text m_OnlineRevenueValue;

        /// <summary>
        /// Set from args[0] in OnPanelOpen; every table lookup in InitWidgets uses it.
        /// </summary>
        private int m_HarborId;

        #endregion

        #region builtin methods

        protected override void OnUIInit()
        {
            base.OnUIInit();
            // Both buttons call the same handler, so either one starts the ad-then-close sequence.
            m_CloseBtn.onClick.AddListener(()=> OnPanelClosed());
            m_MaskBtn.onClick.AddListener(() => OnPanelClosed());
        }
        #endregion


        /// <summary>
        /// 关闭按钮或者 mask按钮
        /// </summary>
        void OnPanelClosed()
        {
            //判断所有岛屿有没有全部解锁
            bool allHarborUnlocked = TMonoSingleton<HarborMgr>.S.IsAllHarborUnlocked();
            if(allHarborUnlocked)
            {
                // The world index sent is m_NewGameIndex from the area-unlock data. The event goes
                // out before the ad is attempted, so it is sent even if no ad shows.
                int worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
                EventSystem.S.Send(EventID.OnAllHarborInThisWorldUnlocked, worldIndex);
            }

            try
            {
                var builder = TSingleton<AdsHelper>.S.GetInterDisplayBuilder();
                // With no interstitial builder, the panel closes right away. Otherwise it closes
                // through the ad result callback, whatever that result is.
                if (null != builder)
                {
                    builder.SetOnAdShowResultCallback(OnCallBackResult)
                        .SetPlacementID("MainInter")
                        .Show("HarboUnlockSuccess");
                }
                else
                {
                    CloseSelfPanel();
                }
            }
            catch (System.Exception e)
            {
                // If the ad code throws, the stack trace is logged and the panel closes.
                Log.e(e.StackTrace);
                CloseSelfPanel();
            }
        }

        /// <summary>
        /// Its signature matches the builder's result callback; the shown, rewarded and reward-id
        /// values are all ignored.
        /// </summary>
        private void OnCallBackResult(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // 关闭面板
            CloseSelfPanel();
        }

        #region override methods
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // args[0] must be a boxed int, or the cast throws before any text is filled.
            m_HarborId = (int)args[0];
            InitWidgets();
        }
        #endregion

        private void InitWidgets()
        {
            m_Title.text = TDLanguageTable.Get("UnlockLandPanel_Title");
            m_Exp.text = TDLanguageTable.Get("UnlockLandPanel_ExpText") + ":";
            m_TP.text = TDLanguageTable.Get("UnlockLandPanel_TPText") + ":";
            m_OnlineRate.text = TDLanguageTable.Get("UnlockLandPanel_BoatIncomeRateText") + ":";
            m_OnlineRevenue.text = TDLanguageTable.Get("UnlockLandPanel_IslandProfitText") + ":";

            // The table returns a language key, which is then translated, so the name follows the
            // current language.
            string harborName = TDLanguageTable.Get(TDHarborTable.GetHarborUnlockName(m_HarborId));
            m_HarborName.text = harborName;

            // Exp
            int expEarning = TDHarborTable.GetHarborUnlockExpEarning(m_HarborId);
            // Gains are shown with a leading plus sign; for example, 50 is shown as "+50".
            m_ExpValue.text = "+" + expEarning;

            // TP
            int tpEarning = TDHarborTable.GetHarborUnlockTPEarning(m_HarborId);
            m_TPValue.text = "+" + tpEarning;

            // OnLine Rate          
            int originRate = GameDataMgr.S.GetAreaUnlockedData().m_UnlockAddRatio;
            m_OnlineRateOriginValue.text = originRate + "%";
            // The new rate is the stored ratio plus the constant UNLOCK_ADD_RATIO. A stored 20
            // shows "20%" next to the sum of 20 and that constant. This is display only, and the
            // saved ratio is not changed here.
            m_OnlineRateNewValue.text = (originRate + AreaUnlockData.UNLOCK_ADD_RATIO) + "%";
            // OnLine Revenue
            m_OnlineRevenueValue.text = TDHarborTable.GetHarborGoldReward(m_HarborId).ToString()+"/sec";
        }
    }
}
