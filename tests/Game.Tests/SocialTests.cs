/*
 * Presses the main panel's share button and then the share panel's button, and checks that the
 * invites view is shown and logged. The back key then removes the share panel.
 */
using GetSocialSdk.Ui;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SocialTests : GameTest
    {
        [Fact]
        public void TheShareButtonShowsTheInvitesViewAndTheBackKeyLeavesIt()
        {
            StartGame();
            // Clears views recorded earlier so the assertion sees only the view this press opens.
            GetSocialUi.shownViews.Clear();

            TMonoSingleton<UIMgr>.S.uiRoot.Find("MainGamePanel/m_ShareBtn").GetComponent<Button>().Press();
            TMonoSingleton<UIMgr>.S.uiRoot.Find("SharePanel/m_ShareButton").GetComponent<Button>().Press();

            Assert.Equal(new[] { "InvitesView" }, GetSocialUi.shownViews);
            Assert.Contains("GetSocialUi: InvitesView shown", m_Logs);
            // One frame after the key press is enough for the share panel to be destroyed.
            Input.PressKey(KeyCode.Escape);
            EngineLoop.Frame();
            Assert.Null(Object.FindObjectOfType<SharePanel>());
        }
    }
}
