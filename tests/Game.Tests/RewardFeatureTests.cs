/*
 * Plays the mystery shop, ship packs, treasure chests and lucky wheel through the running game.
 * Controls are reached by path under the live panel of a given type and pressed. Tap sends a UI
 * pointer-down and an EasyTouch touch for world and board taps. RandomHelper.seed is set before
 * each random pick so that the rewards and spawn times stay fixed. The tests then check the player
 * data, talent data, PlayerPrefs and which panels exist.
 */
using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using EventSystem = Ixberex.EventSystem;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The mystery shop, its ship packs, the treasure chests and the lucky wheel in the running game.
    /// </summary>
    public class RewardFeatureTests : GameTest
    {

        private static PlayerInfoData Player
        {
            get { return GameDataMgr.S.GetPlayerInfoData(); }
        }

        /// <summary>
        /// Finds the first live object of the type and follows the path under it, so the panel must
        /// be open.
        /// </summary>
        private static Transform Child<T>(string path) where T : Component
        {
            return Object.FindObjectOfType<T>().transform.Find(path);
        }

        private static void Press<T>(string path) where T : Component
        {
            Child<T>(path).GetComponent<Button>().Press();
        }

        /// <summary>A finger's tap: the pointer goes down on the topmost UI handler, then EasyTouch's touch.</summary>
        private static void Tap(Vector2 point)
        {
            // The mouse position is set so that code reading Input sees the tap point too.
            Input.mousePosition = point;
            PointerEventData data = new PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = point };
            List<RaycastResult> hits = new List<RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(data, hits);
            // Only the first pointer-down handler among the raycast hits gets the event, standing
            // in for the topmost UI element under the finger.
            hits.SelectMany(h => h.gameObject.GetComponents<IPointerDownHandler>()).FirstOrDefault()?.OnPointerDown(data);
            EasyTouch.TouchStart(point);
            // A frame after each touch phase lets EasyTouch report the tap and its handlers run.
            EngineLoop.Frame();
            EasyTouch.TouchEnd(point);
            EngineLoop.Frame();
        }

        // The mystery shop

        [Fact]
        public void AtLevelSixTheShopButtonShowsAndABoxPaysAfterItsTwoAds()
        {
            StartGame();
            GameObject button = Child<GamePanelLeftBtnMgr>("m_MysteryShopBtn").gameObject;
            Assert.False(button.activeSelf);
            // Level 5 plus 1500 experience, then 1.1 seconds of run time, make the shop button
            // appear.
            Player.Level = 5;
            EventSystem.S.Send(EventID.OnAddExp, 1500);
            EngineLoop.Run(1.1f);
            Assert.True(button.activeSelf);

            RandomHelper.seed = 0;
            button.GetComponent<Button>().Press();
            // Opening the shop hides the button's label.
            Assert.False(Child<GamePanelLeftBtnMgr>("m_MysteryShopBtn/m_MysteryLabel").gameObject.activeInHierarchy);
            int diamonds = Player.m_DiamondCount;
            Press<MysteryShopPanel>("m_ItemArray0/m_WatchADButton");
            EngineLoop.Frame();
            // The box needs two ads: after the first one, the acquire button is still hidden.
            Assert.False(Child<MysteryShopPanel>("m_ItemArray0/m_AcquireButton").gameObject.activeSelf);
            Press<MysteryShopPanel>("m_ItemArray0/m_WatchADButton");
            EngineLoop.Frame();
            Press<MysteryShopPanel>("m_ItemArray0/m_AcquireButton");
            EngineLoop.Run(1);
            Press<PopRewardPanel>("m_ConfirmButton");
            EngineLoop.Run(3);

            // The box chosen under seed 0 pays 8 diamonds once its reward popup is confirmed.
            Assert.Equal(diamonds + 8, (int)Player.m_DiamondCount);
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void ThePackOpensAfterThreeAdsAndTheBoostsItHoldsShowOnClose()
        {
            StartGame();
            RandomHelper.seed = 5;
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MysteryShopPanel);
            // Each pack ad is followed by 31 seconds of run time, and acquire stays hidden until
            // the third one.
            for (int i = 0; i < 3; i++)
            {
                Assert.False(Child<MysteryShopPanel>("m_AcquirePackButton").gameObject.activeSelf);
                Press<MysteryShopPanel>("m_GetPackButton");
                EngineLoop.Run(31);
            }
            Press<MysteryShopPanel>("m_AcquirePackButton");
            EngineLoop.Run(1);
            // The pack under seed 5 holds three items, and closing the shop then shows the booster
            // panel for them.
            Assert.Equal(3, Child<PopRewardPanel>("m_CenterPos").childCount);

            Press<MysteryShopPanel>("m_CloseButton");
            Assert.NotNull(Object.FindObjectOfType<ShowBoosterPanel>());
        }

        [Fact]
        public void ADeliveredShipPackFillsFreeSlotsWithGiftTokensThatATapOpens()
        {
            StartGame();
            // A pack of three 1002 ships fills board slots 0 to 2 with unopened tokens and leaves
            // slot 3 free.
            Player.AddNewShipPack(1002, 3);
            EngineLoop.Run(1);
            ShipMergeBtnContainerMgr board = TMonoSingleton<ShipMergeBtnContainerMgr>.S;
            Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(board.IsContainerFilled));
            Assert.All(Enumerable.Range(0, 3), i => Assert.False(board.GetContainerByIndex(i).ShipMergeBtn.HasOpen));

            // Tapping slot 0 opens only that token into ship 1002, and the pack list is emptied.
            Tap(board.GetContainerByIndex(0).RectTrsPos);
            EngineLoop.Run(1);
            Assert.True(board.GetContainerByIndex(0).ShipMergeBtn.HasOpen);
            Assert.Equal(1002, board.GetContainerByIndex(0).ShipMergeBtn.ShipID);
            Assert.False(board.GetContainerByIndex(1).ShipMergeBtn.HasOpen);
            Assert.Empty(Player.m_ShipPackList);
        }

        [Fact]
        public void AShipThatCannotBePlacedStaysInItsPack()
        {
            StartGame();
            Player.AddNewShipPack(1002, 2);
            // Asking for ship 99999 places nothing; the pack grows to 3 instead, and slot 0 stays
            // empty.
            EventSystem.S.Send(EventID.SendMysteryShip, 99999);

            Assert.Equal(3, Player.m_ShipPackList[0].shipCount);
            Assert.False(TMonoSingleton<ShipMergeBtnContainerMgr>.S.IsContainerFilled(0));
        }

        // The treasure chests

        [Fact]
        public void AChestTurnsUpOnceTheTalentFindsItAndATapPaysIt()
        {
            StartGame();
            // Talent 10001 enables chests, and a TreasureToolTime of 1800 shortens the wait. None
            // has appeared by 118 seconds; seed 3 fixes the one that comes by 121.
            GameDataMgr.S.GetTalentData().AddTalentLevel(10001);
            Player.TreasureToolTime = 1800;
            EngineLoop.Run(118);
            Assert.Null(Object.FindObjectOfType<TreasureBoxController>());
            RandomHelper.seed = 3;
            EngineLoop.Run(3);
            TreasureBoxController box = Object.FindObjectOfType<TreasureBoxController>();

            Tap(Camera.main.WorldToScreenPoint(box.transform.position));
            Press<ChestPanel>("m_BoxBtn");
            EngineLoop.Run(1);
            // This chest shows 3 diamonds, and collecting it takes the player from 20 to 23
            // diamonds and counts one chest.
            Assert.Equal("3", Child<ChestPanel>("m_ChestPanelBody/m_TextDiamondReward").GetComponent<Text>().text);
            Press<ChestPanel>("m_BtnMask");
            EngineLoop.Run(3);

            Assert.Equal(23, (int)Player.m_DiamondCount);
            Assert.Equal(1, Player.m_TreasureBoxCollectedCount);
            Assert.Null(Object.FindObjectOfType<TreasureBoxController>());
            Assert.Null(Object.FindObjectOfType<ChestPanel>());
        }

        [Fact]
        public void NoTalentFindsNoChestAndTheTalentAloneTakesItsFullTime()
        {
            StartGame();
            // Without the talent no chest comes in 300 seconds. With it, the chest arrives between
            // 238 and 241 seconds.
            EngineLoop.Run(300);
            Assert.Null(Object.FindObjectOfType<TreasureBoxController>());

            GameDataMgr.S.GetTalentData().AddTalentLevel(10001);
            EngineLoop.Run(238);
            Assert.Null(Object.FindObjectOfType<TreasureBoxController>());
            EngineLoop.Run(3);
            Assert.NotNull(Object.FindObjectOfType<TreasureBoxController>());
        }

        [Theory]
        [InlineData("m_BtnMask", 20, 0, 0)]
        [InlineData("m_BtnAD", 27, 2, 1)]
        public void ABigChestPaysOnlyThroughItsAd(string button, int diamonds, int tp, int collected)
        {
            StartGame();
            // Opens a big chest panel directly, with no close button shown.
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TreasureBoxPanel, (byte)TreasureBoxController.BoxType.Big, 7, 0L, 2);
            Assert.False(Child<ChestPanel>("m_BtnClose").gameObject.activeSelf);
            Press<ChestPanel>("m_BoxBtn");
            EngineLoop.Run(1);
            // The mask pays nothing and counts nothing, leaving 20 diamonds. The ad pays 7
            // diamonds and 2 TP and counts the chest.
            Press<ChestPanel>(button);
            EngineLoop.Run(3);

            Assert.Equal(diamonds, (int)Player.m_DiamondCount);
            Assert.Equal(tp, GameDataMgr.S.GetTalentData().m_TPCount);
            Assert.Equal(collected, Player.m_TreasureBoxCollectedCount);
            Assert.Null(Object.FindObjectOfType<ChestPanel>());
        }

        // The lucky wheel

        [Fact]
        public void AFreeSpinAndADiamondSpinEachPayTheirSliceAndTheCountdownMoves()
        {
            StartGame();
            Press<GamePanelLeftBtnMgr>("m_LuckyButton");
            RandomHelper.seed = 5;
            // Seed 5 makes the free spin land on 600 seconds of boost. About 2 seconds later the
            // boost holds between 590 and 600.
            Press<WheelPanel>("m_WheelBody/m_FreeBtn");
            EngineLoop.Run(4);
            Assert.Equal("+600s", Child<PopRewardPanel>("m_CenterPos/m_ItemArray0/m_CountLabel").GetComponent<Text>().text);
            Press<PopRewardPanel>("m_ConfirmButton");
            EngineLoop.Run(2);
            Assert.InRange(Player.BoostSeconds, 590, 600);

            Text countdown = Child<WheelPanel>("m_WheelBody/m_LeftSecondsNumText").GetComponent<Text>();
            string before = countdown.text;
            EngineLoop.Run(3);
            // The wheel's countdown text must change over 3 seconds while the panel is open.
            Assert.NotEqual(before, countdown.text);

            RandomHelper.seed = 10;
            // A diamond spin takes 10 of the player's 20 diamonds at once. Seed 10 then lands on a
            // 50-diamond slice, which is paid on confirm.
            Press<WheelPanel>("m_WheelBody/m_DiamondBtn");
            Assert.Equal(10, (int)Player.m_DiamondCount);
            EngineLoop.Run(4);
            Press<PopRewardPanel>("m_ConfirmButton");
            EngineLoop.Run(2);
            Assert.Equal(60, (int)Player.m_DiamondCount);

            Press<WheelPanel>("m_CloseButton");
            Assert.NotNull(Object.FindObjectOfType<ShowBoosterPanel>());

            Press<GamePanelLeftBtnMgr>("m_LuckyButton");
            Press<WheelPanel>("m_WheelBody/m_DiamondBtn");
            // Closing right after a diamond spin still leaves its reward popup open.
            Press<WheelPanel>("m_CloseButton");
            Assert.NotNull(Object.FindObjectOfType<PopRewardPanel>());
        }

        [Fact]
        public void TheWheelPicksBySummedRates()
        {
            StartGame();
            // Each roll is matched against the running sum of rates: 0 and 29 give 1001, 30 gives
            // 1002, and so on, while 100 falls back to 1001.
            Assert.Equal(new[] { 1001, 1001, 1002, 1003, 1004, 1006, 1001 },
                new[] { 0, 29, 30, 50, 84, 99, 100 }.Select(TDLuckyWheelTable.CalcReward));
        }

        [Fact]
        public void AChargeRefillsAsTheCountdownEndsAndTimeAwayFillsUpToTheMax()
        {
            StartGame();
            // With no free spin, 3 ad charges and 2 seconds on the countdown, ending the countdown
            // adds a charge and resets it to 4 hours.
            PlayerPrefs.SetInt("FreeSpinCount", 0);
            PlayerPrefs.SetInt("AdLeftCount", 3);
            PlayerPrefs.SetInt("countDownSecs", 2);
            PlayerPrefs.SetString("AdPlayLastTime", UnityExtensions.GetTimeStamp());
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LuckyWheelPanel);
            EngineLoop.Run(3.5f);
            Assert.Equal(4, PlayerPrefs.GetInt("AdLeftCount", 0));
            Assert.Equal(4 * 3600, PlayerPrefs.GetInt("countDownSecs", 0));

            Press<WheelPanel>("m_CloseButton");
            // A very old last-play time on reopening refills charges up to the maximum of 5, shown
            // as 5/5.
            PlayerPrefs.SetString("AdPlayLastTime", "1");
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LuckyWheelPanel);
            Assert.Equal(5, PlayerPrefs.GetInt("AdLeftCount", 0));
            Assert.Equal("5/5", Child<WheelPanel>("m_WheelBody/m_AdPlayRemainCountText").GetComponent<Text>().text);
        }
    }
}
