/*
 * Asks the player to rate the game. Opening it records the event through SocialMgr and opens the
 * mask panel as a dependency. OK opens the store rating page and closes, while Cancel and the back
 * key simply close.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Rate panel.
    /// </summary>
    public class RatePanel : AbstractPanel
    {
        #region UI Widget

        [SerializeField]
        private Button m_OKButton = null;
        [SerializeField]
        private Button m_CancelButton = null;
        [SerializeField]
        private Image m_OkIcon = null;

        #endregion

        #region Event Handlers

        protected override void OnUIInit()
        {
            // Listeners are added once at UI init, so repeated opens don't duplicate them.
            m_OKButton.onClick.AddListener(OnClickOKButton);
            m_CancelButton.onClick.AddListener(OnClickCancelButton);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            SocialMgr.S.RecordOpenRatePanel();
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        #endregion

        private void OnClickOKButton()
        {
            SocialMgr.S.OpenMarketRatePage();
            CloseSelfPanel();
        }

        private void OnClickCancelButton()
        {
            CloseSelfPanel();
        }
    }
}
