/*
 * Opens the rate panel, which brings a mask panel with it, and checks that closing the rate panel
 * also removes the mask and leaves only the main UI.
 */
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UITests : GameTest
    {
        [Fact]
        public void ADependPanelClosesWithItsMaster()
        {
            // Adds the UI data module on a new object before any panel is opened.
            new GameObject("Modules").AddComponent<UIDataModule>();
            UIMgr.S.OpenPanel(EngineUI.RatePanel);
            Assert.NotNull(Object.FindObjectOfType<MaskPanel>());

            UIMgr.S.ClosePanelAsUIID(EngineUI.RatePanel);
            Assert.Null(Object.FindObjectOfType<MaskPanel>());
            Assert.True(UIMgr.S.IsOnlyExistMainUI());
        }
    }
}
