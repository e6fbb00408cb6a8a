/*
 * Shows the member's daily TP and diamond amounts from the global config table. When Claim is
 * pressed, it first runs any actions attached with AddListener and then closes.
 */
using System;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 订阅者每日奖励面板：显示当天的 TP 和钻石奖励，领取后关闭
    /// </summary>
    public class SubsRewardPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_ClaimBtn;
        [SerializeField]
        private Text m_TpText;
        [SerializeField]
        private Text m_DiamondText;

        private Action m_OnClaim;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_ClaimBtn.onClick.AddListener(OnClaimClick);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Opening clears earlier listeners, so AddListener must be called after the panel
            // opens or its action is lost.
            m_OnClaim = null;
            m_TpText.text = "+" + TDGlobalConfigTable.GetMemberTp();
            m_DiamondText.text = "+" + TDGlobalConfigTable.GetMemberDiamond();
        }

        /// <summary>
        /// The action runs when the player claims the reward.
        /// </summary>
        public void AddListener(Action onClaim)
        {
            // Actions stack, and each one added runs on claim.
            m_OnClaim += onClaim;
        }

        private void OnClaimClick()
        {
            // With no listener the panel just closes.
            if (m_OnClaim != null)
            {
                m_OnClaim();
            }
            CloseSelfPanel();
        }
    }
}
