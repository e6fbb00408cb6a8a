using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProbePanel : AbstractPanel
    {
        public static readonly List<string> calls = new List<string>();

        protected override void OnUIInit()
        {
            calls.Add("init");
        }

        protected override void OnPanelOpen(params object[] args)
        {
            calls.Add("open " + args[0]);
            RegisterEvent(EngineEventID.OnAchievementComplate, (key, param) => calls.Add("heard"));
        }
    }

    public class UITests : GameTest
    {
        [Fact]
        public void APanelInitsOnceOpensEachTimeAndDropsItsEventsWhenClosed()
        {
            ProbePanel.calls.Clear();
            int updates = 0;
            EventSystem.S.Register(EngineEventID.OnPanelUpdate, (key, param) => updates++);
            UIMgr.S.RegisterPanel(42, "ProbePanel", false, false);

            AbstractPanel panel = UIMgr.S.OpenPanel(42, 1);
            Assert.Same(panel, UIMgr.S.OpenPanel(42, 2));
            EventSystem.S.Send(EngineEventID.OnAchievementComplate);
            UIMgr.S.ClosePanelAsUIID(42);
            EventSystem.S.Send(EngineEventID.OnAchievementComplate);

            Assert.Equal(new[] { "init", "open 1", "open 2", "heard" }, ProbePanel.calls);
            Assert.Equal(3, updates);
            Assert.False(panel.gameObject.activeSelf);
        }

        [Fact]
        public void ADependPanelClosesWithItsMaster()
        {
            new GameObject("Modules").AddComponent<UIDataModule>();
            UIMgr.S.OpenPanel(EngineUI.RatePanel);
            Assert.NotNull(Object.FindObjectOfType<MaskPanel>());

            UIMgr.S.ClosePanelAsUIID(EngineUI.RatePanel);
            Assert.Null(Object.FindObjectOfType<MaskPanel>());
            Assert.True(UIMgr.S.IsOnlyExistMainUI());
        }

        [Fact]
        public void NumbersShowInTheirUnit()
        {
            DigitMgr digits = DigitMgr.S;
            Assert.Equal("999", digits.GetShowFormatDigitSumSign(999));
            Assert.Equal("1.23K", digits.GetShowFormatDigitSumSign(1239));
            Assert.Equal("98.76M", digits.GetShowFormatDigitSumSign(98765432));
            Assert.Equal(98, digits.GetShowDigitSum(98765));
            Assert.Equal("98K", digits.GetShowDigitSumSign(98765));
            Assert.Equal("01:01:05", digits.GetCountDownBySum(3665));
        }
    }
}
