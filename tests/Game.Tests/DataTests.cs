using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests : GameTest
    {
        private static PlayerInfoData Player
        {
            get { return GameDataMgr.S.GetPlayerInfoData(); }
        }

        [Fact]
        public void TheSaveDataFollowsTheGamesEvents()
        {
            StartGame();
            int upgrades = 0;
            EventSystem.S.Register(EventID.PlayerUpgrade, (key, param) => upgrades++);

            EventSystem.S.Send(EventID.OnAddGoldCount, 500L);
            EventSystem.S.Send(EventID.OnAddDiamondCount, -5);
            EventSystem.S.Send(EventID.OnAddExp, Player.GetUpgradeExp(1) + 7);
            EventSystem.S.Send(EventID.OnAddTPCount, 4);
            EventSystem.S.Send(EventID.OnNewShipBought, 1, 1003, 2, 0, true);
            EventSystem.S.Send(EventID.OnHarborUnlocked, 1003);

            Assert.Equal(TDGlobalConfigTable.GetInitGold() + 500, Player.GetGoldCount());
            Assert.Equal(TDGlobalConfigTable.GetInitDiamond() - 5, (int)Player.m_DiamondCount);
            Assert.Equal(2, (int)Player.Level);
            Assert.Equal(7 + TDHarborTable.GetHarborUnlockExpEarning(1003), (int)Player.m_CurExp);
            Assert.Equal(1, upgrades);
            Assert.Equal(4 + TDHarborTable.GetHarborUnlockTPEarning(1003), GameDataMgr.S.GetTalentData().m_TPCount);
            Assert.Equal(2, (int)GameDataMgr.S.GetShipBoughtData().GetShipBoughtByGoldData(1, 1003).shipBoughtCount);
            Assert.True(GameDataMgr.S.GetAreaUnlockedData().IsHarborUnlocked(1003));

            EventSystem.S.Send(EventID.OnAddGoldCount, -1000000000L);
            Assert.Equal(0, Player.GetGoldCount());
        }

        [Fact]
        public void AnEventWithTheWrongParameterCountOnlyWarns()
        {
            StartGame();
            EventSystem.S.Send(EventID.OnAddGoldCount);
            EventSystem.S.Send(EventID.OnNewShipBought, 1, 1003);

            Assert.Contains("Warning: Handle msg OnAddGoldCount, but param pattern wrong!", m_Logs);
            Assert.Contains("Warning: Handle msg OnNewShipBought, but param pattern wrong!", m_Logs);
            Assert.Equal(TDGlobalConfigTable.GetInitGold(), Player.GetGoldCount());
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void TheDataSurvivesARestart()
        {
            StartGame();
            new GameObject("TpCountTest").AddComponent<TpCountTest>();
            EngineLoop.Frame();
            Input.PressKey(KeyCode.T);
            EngineLoop.Frame();
            EventSystem.S.Send(EventID.OnAddGoldCount, 3000000000L);
            EventSystem.S.Send(EventID.OnAddExp, Player.GetUpgradeExp(1));

            Restart();

            Assert.Equal(10, GameDataMgr.S.GetTalentData().m_TPCount);
            Assert.Equal(TDGlobalConfigTable.GetInitGold() + 3000000000L, Player.GetGoldCount());
            Assert.Equal(2, (int)Player.Level);
        }

        [Fact]
        public void OnlineTPAndTheToolTimersRunOnTheTimer()
        {
            StartGame();
            EventSystem.S.Send(EventID.OnAddTalentLevel, (int)TalentData.TalentType.OnlineTP, 1);
            Player.TreasureToolTime = 3;

            EngineLoop.Run(4f);
            Assert.Equal(0, Player.TreasureToolTime);
            Assert.Equal(0, GameDataMgr.S.GetTalentData().m_TPCount);

            EngineLoop.Run(57f);
            Assert.Equal(1, GameDataMgr.S.GetTalentData().m_TPCount);
        }
    }
}
