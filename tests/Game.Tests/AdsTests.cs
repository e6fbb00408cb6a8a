using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AdsTests : GameTest
    {
        private readonly List<string> m_Results = new List<string>();
        private readonly List<object> m_Watching = new List<object>();

        private void StartWatching()
        {
            StartGame();
            EventSystem.S.Register(EventID.OnWatchingAD, (key, param) => m_Watching.Add(param[0]));
        }

        private void OnResult(bool shown, bool rewarded, string id)
        {
            m_Results.Add(shown + " " + rewarded + " " + id);
        }

        [Fact]
        public void TheStartMakesTheRewardedAdReady()
        {
            StartWatching();
            Assert.True(AdsMgr.S.GetAdInterface("Reward0").isAdReady);
        }

        [Fact]
        public void ARewardedAdCallsBackOnTheNextFrameShownAndRewarded()
        {
            StartWatching();
            AdDisplayer.Builder().SetOnAdShowResultCallback(OnResult).SetForceShow(true).SetPlacementID("ShopReward").Show("Test");
            Assert.Empty(m_Results);
            Assert.Equal(new object[] { true }, m_Watching);

            EngineLoop.Frame();
            Assert.Equal(new[] { "True True ShopReward" }, m_Results);
            Assert.Equal(new object[] { true, false }, m_Watching);
        }

        [Fact]
        public void TheInterstitialBuilderShowsOneAdThenNoneWhileCooling()
        {
            StartWatching();
            AdsHelper.S.GetInterDisplayBuilder().SetOnAdShowResultCallback(OnResult).SetPlacementID("MainInter").Show("Test");
            EngineLoop.Frame();

            Assert.Equal(new[] { "True False MainInter" }, m_Results);
            Assert.Null(AdsHelper.S.GetInterDisplayBuilder());
        }
    }
}
