/*
 * Tests of the running game: startup, income from ships at sea, offline earnings when the app
 * resumes, the cap on offline time, the reward popup and the income scale. SailShip puts ships to
 * sea by event alone. SetOffline moves the saved last play time into the past, so that the next
 * pause and unpause counts as that long away. Gold is always compared as the difference from a
 * value read before the step.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class GameplayTests : GameTest
    {
        private static PlayerInfoData Player
        {
            get { return GameDataMgr.S.GetPlayerInfoData(); }
        }

        private static void SailShip(int shipId)
        {
            // Spawns the ship at sea directly at the origin, with a fresh uid, so the board takes
            // no part.
            EventSystem.S.Send(EventID.OnSpawnShipInWorld, shipId, ShipsMgr.GetShipUid(), Vector3.zero);
        }

        private static void SetOffline(double seconds)
        {
            // Stores the last play time as Unix milliseconds in text; for example, 3600 seconds
            // gives a time one hour before now.
            GameData.LastPlayTimeString = DateTimeOffset.UtcNow.AddSeconds(-seconds).ToUnixTimeMilliseconds().ToString();
        }

        [Fact]
        public void TheStartHandsOverToTheGameplay()
        {
            StartGame();

            Assert.NotNull(Object.FindObjectOfType<MainGamePanel>());
            Assert.NotNull(Object.FindObjectOfType<TopPanel>());
            Assert.Equal(6, HarborMgr.S.GetAllHarborCount());
            // A fresh start must log its game time record as 0 and raise no exceptions.
            Assert.Contains("OnGameTimeRecord : 0", m_Logs);
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void AShipAtSeaEarnsItsIncomeAtEachHarborAsFastAsItsIncomePerSecondSays()
        {
            StartGame();
            SailShip(1012);
            long before = Player.GetGoldCount();
            long trip = ShipsMgr.S.ShipList[0].GetIncomePerHarbor();
            long perSec = ShipsMgr.S.GetTotalIncomePerSec();

            EngineLoop.Run(100f);

            long earned = Player.GetGoldCount() - before;
            // Gold arrives in whole harbor trips, so the amount earned is a multiple of the trip
            // income. It lies within one trip of 100 times the income per second. For example,
            // with a trip of 50 and 5 per second, 100 seconds pays between 450 and 550, in steps
            // of 50.
            Assert.Equal(0, earned % trip);
            Assert.InRange(earned, perSec * 100 - trip, perSec * 100 + trip);
            Assert.Single(GameDataMgr.S.GetShipInUseData().GetShipListInWorld());
        }

        [Fact]
        public void OfflineEarningsComeOnResumeOnlyPastTheirGates()
        {
            StartGame();
            // With no ship at sea, even an hour away brings no earnings panel.
            SetOffline(3600);
            EngineLoop.Pause(true);
            EngineLoop.Pause(false);
            Assert.Null(Object.FindObjectOfType<PopEarnPanel>());

            SailShip(1001);
            PlayerPrefs.SetInt("GuideFinish_3", 1);
            // A sailing ship and guide 3 marked finished still give no panel while the time away
            // is 10 seconds short of the least offline time.
            SetOffline(TDGlobalConfigTable.GetOfflineLeastTime() - 10);
            EngineLoop.Pause(true);
            EngineLoop.Pause(false);
            Assert.Null(Object.FindObjectOfType<PopEarnPanel>());

            SetOffline(3600);
            EngineLoop.Pause(true);
            EngineLoop.Pause(false);
            Assert.NotNull(Object.FindObjectOfType<PopEarnPanel>());

            long before = Player.GetGoldCount();
            Press("m_BtnClose");
            EngineLoop.Run(3f);
            long income = TDShipTable.GetShipData(1001).incomeArray[0];
            // Closing the panel pays 16 percent of the ship's first income per second over the
            // hour, within 20 gold. For example, an income of 10 gives 10 × 0.16 × 3600 = 5760.
            Assert.InRange(Player.GetGoldCount() - before, (long)(income * 0.16 * 3600) - 20, (long)(income * 0.16 * 3600) + 20);
            Assert.Null(Object.FindObjectOfType<PopEarnPanel>());

            EngineLoop.Run(60f);
            // Sixty more seconds of play must log the game time record 1 exactly once.
            Assert.Single(m_Logs, l => l == "OnGameTimeRecord : 1");
        }

        /// <summary>The app goes to the background for that long and comes back.</summary>
        private static void Away(double seconds)
        {
            // Pausing and then unpausing is the resume that reads the last play time just set.
            SetOffline(seconds);
            EngineLoop.Pause(true);
            EngineLoop.Pause(false);
        }

        [Fact]
        public void TheOfflinePanelShownAgainTakesOneDiamondTripleAndCountsUpIntoTheNextUnit()
        {
            StartGame();
            SailShip(1001);
            PlayerPrefs.SetInt("GuideFinish_3", 1);
            EventSystem.S.Send(EventID.OnAddDiamondCount, 100);
            int diamonds = Player.m_DiamondCount;
            long gold = Player.GetGoldCount();
            // Two absences of 625 seconds come before the diamond button is pressed, and a third
            // comes after it.
            Away(625);
            Away(625);

            Press("m_BtnDiamond");
            Away(625);
            Assert.True(GameObject.Find("m_BtnAdToDouble").activeSelf);
            EngineLoop.Run(1.2f);
            // After 1.2 seconds the reward text reads 1K. By then the diamonds must be 20 fewer
            // than before the absences.
            Assert.Equal("1K", GameObject.Find("m_TextReward").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(diamonds - 20, (int)Player.m_DiamondCount);
            EngineLoop.Run(3f);
            // Three absences each paying 501 gold add 1503 in all.
            Assert.Equal(gold + 3 * 501, Player.GetGoldCount());
        }

        [Fact]
        public void OfflineTimeIsCappedByTheLevelsLimit()
        {
            StartGame();
            SetOffline(10 * 24 * 3600);
            GameplayMgr.S.CalcOffLineTime();
            // Ten days away counts only as long as level 1's offline time limit.
            Assert.Equal(TDLevelTable.GetData(1).offlineTimeLimit, GameplayMgr.S.OffLineTime);
        }

        [Fact]
        public void ThePopupPaysEachItemType()
        {
            StartGame();
            long gold = Player.GetGoldCount();
            int diamonds = Player.m_DiamondCount;
            List<object> shipsSent = new List<object>();
            // Records the first parameter of each mystery ship event, so the ship package can be
            // checked.
            EventSystem.S.Register(EventID.SendMysteryShip, (key, param) => shipsSent.Add(param[0]));
            Claim(new RewardItem(PlayerCoinRewardTrail.RewardType.Gold, 800), new RewardItem(PlayerCoinRewardTrail.RewardType.Diamond, 5), new RewardItem(PlayerCoinRewardTrail.RewardType.TP, 3));
            Claim(new RewardItem(PlayerCoinRewardTrail.RewardType.ShipBoost, 1), new RewardItem(PlayerCoinRewardTrail.RewardType.HarborBoost, 2), new RewardItem(PlayerCoinRewardTrail.RewardType.ShipReachHaborRate, 2));
            Claim(new RewardItem(PlayerCoinRewardTrail.RewardType.ToolTelescope, 1), new RewardItem(PlayerCoinRewardTrail.RewardType.ToolBuiltBoat, 1), new RewardItem(PlayerCoinRewardTrail.RewardType.ToolIncomeBoost, 1));
            // A package of four 1002s must send four mystery ship events, each carrying 1002.
            Claim(new RewardItem(PlayerCoinRewardTrail.RewardType.ShipPackage, 4, 0, 1002));

            Assert.Equal(gold + 800, Player.GetGoldCount());
            Assert.Equal(diamonds + 5, (int)Player.m_DiamondCount);
            Assert.Equal(3, GameDataMgr.S.GetTalentData().m_TPCount);
            // Four claims of 3 seconds each, plus frames, run the boost clocks down. The 20-second
            // slack covers that time, and two harbor boosts must give about twice the harbor boost
            // time.
            Assert.True(Player.BoostSeconds > TDGlobalConfigTable.GetShipBoostTime() - 20);
            Assert.True(Player.HarborBoostSeconds > 2 * TDGlobalConfigTable.GetHarborBoostTime() - 20);
            Assert.True(Player.IsReachHarborRating());
            Assert.True(Player.TreasureToolTime > 0 && Player.BuyShipDicountTime > 0 && Player.ShipIncomeTime > 0);
            Assert.True(Player.BuyShipDicountTime > TDGlobalConfigTable.GetBuildShipTime() - 20);
            Assert.Equal(new object[] { 1002, 1002, 1002, 1002 }, shipsSent);
            Assert.Empty(Exceptions);
        }

        private static void Claim(params RewardItem[] items)
        {
            // Opens the popup with the given items and confirms it. The 3 seconds let the payout
            // finish, after which the popup must be gone.
            UIMgr.S.OpenPanel(UIID.PopRewardPanel, new List<RewardItem>(items));
            EngineLoop.Frame();
            Press("m_ConfirmButton");
            EngineLoop.Run(3f);
            Assert.Null(Object.FindObjectOfType<PopRewardPanel>());
        }

        [Fact]
        public void TheShipsIncomeTakesEveryBonus()
        {
            StartGame();
            EventSystem.S.Send(EventID.OnHarborUnlocked, 1003);
            EventSystem.S.Send(EventID.OnHarborUnlocked, 1004);
            // Harbors 1003 and 1004 are unlocked, and the scale must then be 1.1 to three
            // decimals.
            Assert.Equal(1.1f, ShipsMgr.S.GetIncomeScale(), 3);

            Player.ShipIncomeTime = 100;
            Player.HarborBoostSeconds = 100;
            float tool = 1f + TDGlobalConfigTable.GetToolCargoValue() / 100f;
            // The cargo tool and the harbor boost multiply with the harbor scale. For example, a
            // cargo value of 50 gives 1.1 × 1.5 × 2 = 3.3.
            Assert.Equal(1.1f * tool * 2f, ShipsMgr.S.GetIncomeScale(), 3);
        }
    }
}
