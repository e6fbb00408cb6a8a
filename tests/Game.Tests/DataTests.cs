/*
 * Checks that player data follows events sent on EventSystem: gold, diamonds, experience and
 * level, talent points, ship purchases and harbor unlocks. It also checks that tables parse the
 * same under a German culture, that wrong parameter counts only warn, that data survives a
 * restart, and that timers add talent points and run down tool time. Each test changes state only
 * through events, engine frames or parsing, then reads it back through GameDataMgr.
 */
using System.Globalization;
using System.Text;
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
            // The handler is registered before any event is sent, so the counter sees every
            // PlayerUpgrade the events cause.
            EventSystem.S.Register(EventID.PlayerUpgrade, (key, param) => upgrades++);

            EventSystem.S.Send(EventID.OnAddGoldCount, 500L);
            EventSystem.S.Send(EventID.OnAddDiamondCount, -5);
            // Level 1's upgrade experience plus 7 raises the player to level 2 with 7 left over.
            // The harbor unlock below adds its own experience, so m_CurExp must be 7 plus that
            // earning.
            EventSystem.S.Send(EventID.OnAddExp, Player.GetUpgradeExp(1) + 7);
            EventSystem.S.Send(EventID.OnAddTPCount, 4);
            // After this event the test expects a gold-bought count of 2 for ship 1003 in world 1.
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

            // Subtracting a billion gold must clamp the balance at 0 instead of making it
            // negative.
            EventSystem.S.Send(EventID.OnAddGoldCount, -1000000000L);
            Assert.Equal(0, Player.GetGoldCount());

            // At the maximum level, a full upgrade's worth of experience must not raise another
            // PlayerUpgrade, so the counter stays at 1.
            Player.Level = TDLevelTable.GetPlayerMaxLevel();
            EventSystem.S.Send(EventID.OnAddExp, Player.GetUpgradeExp(Player.Level));
            Assert.Equal(1, upgrades);
        }

        [Fact]
        public void ATableParsedAgainReplacesItsRowsAndReadsRatiosWithAPointOnAnyLocale()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so the ratios below must still read 1.5 and 2.5
            // with a point under this culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            string wheel = Encoding.UTF8.GetString(Resources.Load<TextAsset>("Tables/LuckyWheel").bytes);
            string monster = "MonsterID\tBaseGoldRewardTime\tDiamondReward\tHPRatio\tHPRatioDec\tMinHPRatio\tBaseGoldRewordRatio\tAppearInterval\n";
            try
            {
                TDLuckyWheelTable.Parse(Encoding.UTF8.GetBytes(wheel));
                // An edited copy is parsed over the first parse; its rows must replace the old
                // ones, after which CalcReward(0) gives 1002.
                TDLuckyWheelTable.Parse(Encoding.UTF8.GetBytes(wheel.Replace("5|0\t30", "5|0\t0")));
                Assert.Equal(1002, TDLuckyWheelTable.CalcReward(0));

                // Parsing and Init run twice on ship row 1001, first with hpRatio 1.5 and then
                // with 2.5. A result of 2.5 shows that the second parse replaced the first and
                // read the point correctly.
                foreach (string ratio in new[] { "1.5", "2.5" })
                {
                    TDMonsterTable.Parse(Encoding.UTF8.GetBytes(monster + "1001\t320\t2|6\t" + ratio + "\t0.1\t0.5\t0.25\t120|240\n1002\t340\t2|6\t1\t0.1\t0.5\t0.25\t120|240\n"));
                    TDMonsterTable.Init();
                }
                TDMonsterTable.MonsterData data = TDMonsterTable.GetMonsterData(1001);
                Assert.Equal(new[] { 2.5f, 0.1f, 0.5f, 0.25f }, new[] { data.hpRatio, data.hpRatioDec, data.minHPRatio, data.baseGoldRewardRatio });
            }
            finally
            {
                // The culture and the unedited wheel table are restored even when an assertion
                // fails, because the table's rows outlast this test.
                CultureInfo.CurrentCulture = culture;
                TDLuckyWheelTable.Parse(Encoding.UTF8.GetBytes(wheel));
            }
        }

        [Fact]
        public void AnEventWithTheWrongParameterCountOnlyWarns()
        {
            StartGame();
            // Gold is sent with no amount, and a ship purchase with two parameters instead of
            // five. Each must log only its warning, leave gold at its starting value and throw
            // nothing.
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
            // Three billion is beyond the range of int, so the restart must keep the gold as a
            // full long.
            EventSystem.S.Send(EventID.OnAddGoldCount, 3000000000L);
            EventSystem.S.Send(EventID.OnAddExp, Player.GetUpgradeExp(1));

            Restart();

            // The 10 talent points come from the T key pressed through TpCountTest before the
            // restart.
            Assert.Equal(10, GameDataMgr.S.GetTalentData().m_TPCount);
            Assert.Equal(TDGlobalConfigTable.GetInitGold() + 3000000000L, Player.GetGoldCount());
            Assert.Equal(2, (int)Player.Level);
        }

        [Fact]
        public void OnlineTPAndTheToolTimersRunOnTheTimer()
        {
            StartGame();
            // Online TP talent at level 1, and 3 seconds of treasure tool time, which the 4
            // seconds below must run out.
            EventSystem.S.Send(EventID.OnAddTalentLevel, (int)TalentData.TalentType.OnlineTP, 1);
            Player.TreasureToolTime = 3;

            EngineLoop.Run(4f);
            Assert.Equal(0, Player.TreasureToolTime);
            Assert.Equal(0, GameDataMgr.S.GetTalentData().m_TPCount);

            // After 61 seconds in all, exactly one talent point has arrived, none of them within
            // the first 4.
            EngineLoop.Run(57f);
            Assert.Equal(1, GameDataMgr.S.GetTalentData().m_TPCount);
        }
    }
}
