/*
 * Shows the offline earnings popup. OnPanelOpen passes a panel type from args[0] to the body and
 * shows the normal contents. When an offline-reward event arrives with the gold amount, the
 * contents are hidden and a coin animation flies toward the top bar's coin position. The
 * animation-complete event then closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class PopEarnPanel : AbstractPanel
    {
        [SerializeField]
        private PopEarnPanelBody m_PopEarnPanelBody;

        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_TipText;
        [SerializeField]
        private Text m_AdText;
        [SerializeField]
        private Text m_DiamondText;
        [SerializeField]
        private Transform m_HideRoot;
        [SerializeField]
        private RewardAnimation m_CoinAnim;

        private bool m_IsSelected;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            TextInit();
            m_PopEarnPanelBody.Init();
        }

        protected override void OnOpen()
        {
            // Both handlers are registered on opening: the reward event starts the coin animation,
            // and the animation-complete event closes the panel, so closing follows the reward.
            RegisterEvent<EventID>(EventID.OnAddOfflineReward, OnAddReward);
            RegisterEvent<EventID>(EventID.OnRewardShowAnimCompplete, OnAnimShowComplete);
        }

        private void OnAnimShowComplete(int key, params object[] param)
        {
            CloseSelfPanel();
        }

        private void OnAddReward(int key, params object[] param)
        {
            // param[0] must be a boxed long; a boxed int would fail this cast.
            var goldSum = (long)param[0];

            m_HideRoot.gameObject.SetActive(false);
            m_CoinAnim.gameObject.SetActive(true);
            // The reward item carries the gold amount with both other values at 0, and it aims at
            // the top panel's coin effect end position.
            m_CoinAnim.ShowAnimtion(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().GetCoinAddEffEndPos(), new RewardItem(PlayerCoinRewardTrail.RewardType.Gold, goldSum, 0, 0));
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            // args[0] must be a boxed int giving the panel type for the body.
            int panelType = (int)args[0];

            m_PopEarnPanelBody.OnShow(panelType);
            // The contents are shown again on every opening because OnAddReward hides them.
            m_HideRoot.gameObject.SetActive(true);
        }

        private void TextInit()
        {
            // Each text gets its key through its AutoTranslation component, so every one of these
            // Texts needs that component.
            m_TitleText.GetComponent<AutoTranslation>().SetKey("OfflinePanel_Title");
            m_AdText.GetComponent<AutoTranslation>().SetKey("OfflinePanel_ADButton");
            m_DiamondText.GetComponent<AutoTranslation>().SetKey("OfflinePanel_DiamondButton");
            m_TipText.GetComponent<AutoTranslation>().SetKey("OfflinePanel_Tip");
        }
    }
}
