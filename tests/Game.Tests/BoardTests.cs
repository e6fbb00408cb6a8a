/*
 * Tests of the merge board: buying ships into its slots, dragging ship tokens between slots, onto
 * the bin and onto the water, and the bonus merge and upgrade offers that merges and purchases
 * bring. Each test marks the first six guides finished before starting and then drives the game
 * only through events, button presses and EasyTouch touches. Time moves only through
 * EngineLoop.Frame and EngineLoop.Run. After each step the board is read back as one nullable ship
 * id per slot, so a whole row of slots can be checked with one array.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class BoardTests : GameTest
    {
        private static ShipMergeBtnContainerMgr Board
        {
            get { return ShipMergeBtnContainerMgr.S; }
        }

        private static PlayerInfoData Player
        {
            get { return GameDataMgr.S.GetPlayerInfoData(); }
        }

        /// <summary>
        /// The guide keys must be written before StartGame, because the game reads them as it
        /// starts; with guides 1 to 6 marked finished, no guide step covers the board.
        /// </summary>
        private void StartBoard()
        {
            for (int i = 1; i <= 6; i++)
            {
                PlayerPrefs.SetInt("GuideFinish_" + i, 1);
            }
            StartGame();
        }

        /// <summary>
        /// Gives the ship id of each filled container and null for each empty one, in the
        /// dictionary's enumeration order; the tests index this array by slot number, so they rely
        /// on that order matching slot order.
        /// </summary>
        private static int?[] Ships()
        {
            return Board.m_ShipMergeBtnContainerDic.Values.Select(c => c.IsFilled ? c.ShipMergeBtn.ShipID : (int?)null).ToArray();
        }

        /// <summary>
        /// Every purchase of ship 1001 with diamonds must succeed; the frame afterwards lets the
        /// bought ships show on the board before the test reads it.
        /// </summary>
        private static void Buy(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Assert.True(BuyShipDataHandler.S.OnDiamondBuyClick(1001));
            }
            EngineLoop.Frame();
        }

        /// <summary>A finger presses the token of the slot, moves and lifts where the target lies.</summary>
        private static void Drag(int slot, Vector2 to)
        {
            // The ship button gets its pointer-down before the touch starts. Start, move and end
            // each fall in their own frame, and the last second of game time lets the drop finish
            // before the board is read.
            Vector2 from = Board.GetContainerByIndex(slot).RectTrsPos;
            Board.GetContainerByIndex(slot).ShipMergeBtn.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            EasyTouch.TouchStart(from);
            EngineLoop.Frame();
            EasyTouch.TouchMove(to);
            EngineLoop.Frame();
            EasyTouch.TouchEnd(to);
            EngineLoop.Run(1f);
        }

        /// <summary>
        /// Screen position of a slot's container, used as the drop point when a test drags onto
        /// that slot.
        /// </summary>
        private static Vector2 Slot(int slot)
        {
            return Board.GetContainerByIndex(slot).RectTrsPos;
        }

        [Fact]
        public void TheShipShopSellsForGoldDiamondsAndAnAd()
        {
            StartBoard();
            // A known balance of 100 diamonds makes the later diamond check exact: 100 minus the
            // table's diamond cost of ship 1001.
            Player.m_DiamondCount = 100;
            Press("m_BuyShipBtn");
            Press("m_BuyButton", "item0");
            EngineLoop.Frame();
            Assert.Equal(new int?[] { 1001 }, Ships().Take(1));
            Assert.Equal(-1, BuyShipDataHandler.S.AdShipId);

            // The price is read just before the gold purchase, so the balance must fall by exactly
            // that price. The price of the next 1001 must then be higher.
            long gold = Player.GetGoldCount();
            long price = BuyShipDataHandler.S.GetGoldCost(1001);
            Press("m_BuyButton", "item0");
            Assert.Equal(gold - price, Player.GetGoldCount());
            Assert.True(BuyShipDataHandler.S.GetGoldCost(1001) > price);
            // The shop's gold button must already show the new, higher price in DigitMgr's display
            // format.
            Assert.Equal(DigitMgr.S.GetShowFormatDigitSumSign(BuyShipDataHandler.S.GetGoldCost(1001)), GameObject.Find("m_BtnGoldText").GetComponent<UnityEngine.UI.Text>().text);

            Assert.True(BuyShipDataHandler.S.OnDiamondBuyClick(1001));
            Assert.Equal(100 - TDShipTable.GetShipData(1001).costDiamond, (int)Player.m_DiamondCount);
            // The shop purchase, the gold purchase and the diamond purchase put three 1001s in
            // slots 0 to 2, and slot 3 stays empty.
            Assert.Equal(new int?[] { 1001, 1001, 1001, null }, Ships().Take(4));
            Assert.True(Board.GetContainerByIndex(2).ShipMergeBtn.gameObject.activeSelf);
            // The gold record counts only the single gold purchase, while the total record for
            // world 1 counts all three.
            Assert.Equal(1, (int)GameDataMgr.S.GetShipBoughtData().GetShipBoughtByGoldData(1, 1001).shipBoughtCount);
            Assert.Equal(3, (int)GameDataMgr.S.GetShipBoughtData().GetTotalShipBoughtData(1, 1001).shipBoughtCount);

            Press("m_quitButton");
            EngineLoop.Frame();
            // Leaving the shop must log the Inter0 line for BuyShipPanelBack and must destroy the
            // shop panel.
            Assert.Contains(m_Logs, l => l.Contains("show Inter0 for BuyShipPanelBack"));
            Assert.Null(Object.FindObjectOfType<BuyShipPanel>());
        }

        [Fact]
        public void TooLittleMoneyOrAFullBoardBuysNothing()
        {
            StartBoard();
            // Adding the negative of the current balance brings gold to exactly zero, whatever the
            // starting amount.
            Player.AddGoldCount(-Player.GetGoldCount());
            Player.m_DiamondCount = 0;
            Assert.False(BuyShipDataHandler.S.OnGoldBuyClick(1001));
            Assert.False(BuyShipDataHandler.S.OnDiamondBuyClick(1001));

            Player.m_DiamondCount = 1000;
            // Buying as many ships as there are merge slots fills the board. Another diamond
            // purchase must then fail, charge nothing and show the full-board message.
            Buy(TDGlobalConfigTable.GetMergeSlotCount());
            int diamonds = Player.m_DiamondCount;
            Assert.False(BuyShipDataHandler.S.OnDiamondBuyClick(1001));
            Assert.Equal(diamonds, (int)Player.m_DiamondCount);
            Assert.Equal(TDLanguageTable.Get("ShipTips_ShipFullContain"), Object.FindObjectOfType<FloatMessagePanel>().GetComponentInChildren<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void DraggedShipsMoveMergeGoToTheBinAndSail()
        {
            StartBoard();
            Player.m_DiamondCount = 1000;
            // Four purchases fill slots 0 to 3 with ship 1001, which leaves slot 5 empty as a drop
            // target.
            Buy(4);

            // Dropping onto an empty slot moves the ship. The save data must then list container 5
            // among the ships in merge containers.
            Drag(0, Slot(5));
            Assert.Equal(new int?[] { null, 1001, 1001, 1001, null, 1001 }, Ships().Take(6));
            Assert.Contains(5, GameDataMgr.S.GetShipInUseData().m_ShipInMergeContainerList.Select(s => s.m_ContainerIndex));

            // Dropping a 1001 onto the 1001 in slot 5 merges them into a 1002 there and empties
            // slot 1. 1002 then becomes the unlocked ship id of the world.
            Drag(1, Slot(5));
            Assert.Equal(new int?[] { null, null, 1001, 1001, null, 1002 }, Ships().Take(6));
            Assert.Equal(1002, GameDataMgr.S.GetShipBoughtData().GetUnlockedShipIdInWorld());

            // The bin's transform position is passed as the drop point as it is, with no camera
            // conversion, unlike the water below.
            Drag(2, GameObject.Find("GarbageSkeleton").transform.position);
            Assert.Null(Ships()[2]);

            // The water is a world object, so its position goes through the camera to get a screen
            // point. Dropping there sends the ship to sea: the slot empties, container 3 leaves
            // the merge list, and exactly one 1001 sails.
            Drag(3, Camera.main.WorldToScreenPoint(GameObject.Find("Water_plan_b").transform.position));
            Assert.Null(Ships()[3]);
            Assert.DoesNotContain(3, GameDataMgr.S.GetShipInUseData().m_ShipInMergeContainerList.Select(s => s.m_ContainerIndex));
            Assert.Equal(1001, ShipsMgr.S.ShipList.Single().ShipId);
            Assert.Single(GameDataMgr.S.GetShipInUseData().GetShipListInWorld());
        }

        [Fact]
        public void AShipComesBackFromAFullSeaAndTheWorldsLastShipDoesNotMerge()
        {
            StartBoard();
            // Spawning ships by event, with no board involved, fills the sea up to the level-1
            // ship limit.
            for (int i = 0; i < TDLevelTable.GetShipTotalLimitRewardByID(1); i++)
            {
                EventSystem.S.Send(EventID.OnSpawnShipInWorld, 1001, ShipsMgr.GetShipUid(), Vector3.zero);
            }
            Player.m_DiamondCount = 1000;
            Buy(1);
            // With the sea full, a drop on the water must leave the ship in slot 0 and show a
            // float message instead.
            Drag(0, Camera.main.WorldToScreenPoint(GameObject.Find("Water_plan_b").transform.position));
            Assert.Equal(1001, Ships()[0]);
            Assert.NotNull(Object.FindObjectOfType<FloatMessagePanel>());

            int last = TDShipTable.GetLastShipIdInWorld(1);
            // Two copies of world 1's last ship are placed side by side. Dragging one onto the
            // other must leave both in place instead of merging.
            Board.GetContainerByIndex(1).CreatShip(last);
            Board.GetContainerByIndex(2).CreatShip(last);
            Drag(1, Slot(2));
            Assert.Equal(new int?[] { 1001, last, last }, Ships().Take(3));
        }

        [Fact]
        public void EnoughMergesOfferTheBonusMergeWhoseAdRaisesTheShipMore()
        {
            StartBoard();
            Board.GetContainerByIndex(11).CreatShip(1004);
            EventSystem.S.Send(EventID.OnMergeShip, 1004);
            EngineLoop.Run(46f);
            // Merges pairs of 1001 in slots 0 and 1 at most nine times and stops early once the
            // bonus merge panel is up. Release clears the merged ship from slot 1, so each round
            // starts on an empty slot.
            for (int i = 0; i < 9 && Object.FindObjectOfType<RandomBonusMergePanel>() == null; i++)
            {
                Board.GetContainerByIndex(0).CreatShip(1001);
                Board.GetContainerByIndex(1).CreatShip(1001);
                Drag(0, Slot(1));
                Board.GetContainerByIndex(1).Release();
            }
            Board.GetContainerByIndex(0).CreatShip(1001);
            Board.GetContainerByIndex(1).CreatShip(1001);
            // One more merge after the loop ensures the panel is up even if the loop ran all nine
            // rounds without it.
            Drag(0, Slot(1));
            Assert.NotNull(Object.FindObjectOfType<RandomBonusMergePanel>());

            Press("m_AdButton");
            EngineLoop.Run(1f);
            Press("m_OkButton");
            EngineLoop.Run(0.5f);
            // The ad's merge result from two 1001s is raised to 1003 or 1004, which is one or two
            // levels above the plain result 1002.
            Assert.InRange(Ships()[1].Value, 1003, 1004);
        }

        [Fact]
        public void AShipBoughtBelowTheFreeUpgradeLimitIsOfferedAnUpgrade()
        {
            StartBoard();
            // The merge event for 1005 sets a higher merge record before the 1001 is bought, and
            // pressing the offer's button then upgrades slot 0 from 1001 to 1003.
            EventSystem.S.Send(EventID.OnMergeShip, 1005);
            Player.m_DiamondCount = 100;
            Assert.True(BuyShipDataHandler.S.OnDiamondBuyClick(1001));
            EngineLoop.Frame();

            Press("m_DiamondButon");
            Assert.Equal(1003, Ships()[0]);
        }
    }
}
