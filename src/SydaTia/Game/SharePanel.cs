/*
 * Holds one button that opens the GetSocial invites view; the panel itself stays open until the
 * back key closes it.
 */
using UnityEngine;
using Ixberex;

using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Share panel.
    /// </summary>
    public class SharePanel : AbstractPanel
    {
        #region UI Widget

        [SerializeField]
        private Button m_ShareButton = null;

        #endregion

        #region Event Handlers

        protected override void OnUIInit()
        {
            m_ShareButton.onClick.AddListener(() => {
                GetSocialSdk.Ui.GetSocialUi.CreateInvitesView().Show();
            });
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
        #endregion
    }
}
