/*
 * Tests of harbors and worlds: unlocking a harbor with gold, at half cost through an ad, or
 * through the unlock tip; collecting from an unlocked harbor; and opening the next world. The
 * file's own StartGame marks every guide finished and then sets gold to an exact amount. Presses
 * and taps run through the same frames a player's input would. Each test reads results back from
 * the save data, from the UI texts and from which panels exist.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HarborTests : GameTest
    {
        /// <summary>A game with every guide done, holding this much gold.</summary>
        private static void StartGame(long gold)
        {
            for (int i = 1; i <= 6; i++)
            {
                PlayerPrefs.SetInt("GuideFinish_" + i, 1);
            }
            new GameObject("GameMgr").AddComponent<GameMgr>();
            EngineLoop.Run(2f);
            // Sends the difference between the wanted and current gold, so the balance ends
            // exactly at the wanted amount. For example, 500 starting gold and a wanted 8000 sends
            // 7500.
            EventSystem.S.Send(EventID.OnAddGoldCount, gold - Gold);
        }

        private static long Gold
        {
            get { return GameDataMgr.S.GetPlayerInfoData().GetGoldCount(); }
        }

        /// <summary>Presses the topmost interactable button of that name.</summary>
        internal static void Press(string name)
        {
            // Last with a predicate throws when no button matches, so a press on a missing or
            // disabled button fails the test. The method is internal so that GuideTests can use
            // it.
            Object.FindObjectsOfType<Button>().Last(b => b.name == name && b.IsInteractable()).Press();
            EngineLoop.Frame();
        }

        private static void Tap(Transform target)
        {
            // WorldToScreenPoint gives a Vector3, and the conversion to Vector2 drops its depth.
            Vector2 point = Camera.main.WorldToScreenPoint(target.position);
            EasyTouch.TouchStart(point);
            EngineLoop.Frame();
            EasyTouch.TouchEnd(point);
            EngineLoop.Frame();
        }

        private static void TapHarbor(int harborId)
        {
            Tap(HarborMgr.S.GetHarbor(harborId).transform);
        }

        [Fact]
        public void ATapOnALockedHarborOpensItsPanelAndGoldUnlocksIt()
        {
            StartGame(8000);
            TapHarbor(1003);
            Assert.Equal("Palm Isle", GameObject.Find("m_HarborName").GetComponent<Text>().text);

            Press("m_BtnUpgrade");
            EngineLoop.Run(1.5f);

            // Unlocking harbor 1003 costs 5000 of the 8000 gold, raises the unlock ratio to 5,
            // gives 3 talent points and moves the unlock tip on to 1004.
            Assert.Equal(3000, Gold);
            Assert.True(HarborMgr.S.GetHarbor(1003).IsUnlocked);
            Assert.Equal(5, GameDataMgr.S.GetAreaUnlockedData().m_UnlockAddRatio);
            Assert.Equal(3, GameDataMgr.S.GetTalentData().m_TPCount);
            Assert.NotNull(Object.FindObjectOfType<HarboUnlcokSuccessPanel>());
            Assert.Equal(1004, Object.FindObjectOfType<HarborUnlockTip>().HarborId);
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void TheTalentDiscountCutsTheCostAndTheAdHalvesIt()
        {
            StartGame(8000);
            EventSystem.S.Send(EventID.OnAddTalentLevel, (int)TalentData.TalentType.IslandDiscount, 0);
            TapHarbor(1003);
            // With the island discount talent at level 0 the cost shows 4.85K, which is 4850
            // instead of 5000.
            Assert.Equal("4.85K", GameObject.Find("m_TxtCost").GetComponent<Text>().text);

            Press("m_HalfUpgrdeButton");

            Assert.True(GameDataMgr.S.GetAreaUnlockedData().IsHarborUnlocked(1003));
            // The ad button takes half the discounted cost: 8000 − 2425 = 5575.
            Assert.Equal(8000 - 4850 / 2, Gold);
        }

        [Fact]
        public void TheUnlockTipOpensItsHarborsPanelWhichChecksTheGold()
        {
            StartGame(2000);
            Tap(Object.FindObjectOfType<HarborUnlockTip>().transform);
            Assert.Equal("Palm Isle", GameObject.Find("m_HarborName").GetComponent<Text>().text);
            // These buttons are pressed directly, without Press's interactable check, and with
            // 2000 of 5000 gold neither may unlock the harbor or take gold.
            GameObject.Find("m_BtnUpgrade").GetComponent<Button>().Press();
            GameObject.Find("m_HalfUpgrdeButton").GetComponent<Button>().Press();
            EngineLoop.Frame();
            Assert.False(GameDataMgr.S.GetAreaUnlockedData().IsHarborUnlocked(1003));
            Assert.Equal(2000, Gold);

            Press("m_BtnMask");
            // 4000 more gold makes 6000, and after the 5000 unlock, 1000 is left.
            EventSystem.S.Send(EventID.OnAddGoldCount, 4000L);
            Tap(Object.FindObjectOfType<HarborUnlockTip>().transform);
            Press("m_BtnUpgrade");

            Assert.True(GameDataMgr.S.GetAreaUnlockedData().IsHarborUnlocked(1003));
            Assert.Equal(1000, Gold);
        }

        [Fact]
        public void CollectingAnUnlockedHarborPaysItsGoldASecond()
        {
            StartGame(1000);
            EngineLoop.Run(10f);
            TapHarbor(1002);
            Assert.Equal("Collect", GameObject.Find("m_TxtCost").GetComponent<Text>().text);

            Press("m_BtnUpgrade");

            // About 20 gold a second: the 10 seconds of play give at least 1200, and the range
            // allows up to 13 seconds' worth to cover the time the start and the taps take.
            Assert.InRange(Gold, 1000 + 20 * 10, 1000 + 20 * 13);
            Assert.Null(Object.FindObjectOfType<UnlockHarborPanel>());
        }

        [Fact]
        public void UnlockingEveryHarborOffersTheNextWorldEvenAfterARestartWhichStartsWorld2()
        {
            // A hundred million gold is enough to unlock the four locked harbors one after
            // another.
            StartGame(100000000);
            foreach (int harborId in new[] { 1003, 1004, 1005, 1006 })
            {
                TapHarbor(harborId);
                Press("m_BtnUpgrade");
                EngineLoop.Run(1.5f);
                Press("m_CloseBtn");
                ClaimLevelUp();
            }
            Assert.Equal("6/6", GameObject.Find("m_IslandCountText").GetComponent<Text>().text);
            Press("m_BgCloseButton");
            Assert.NotNull(GameObject.Find("m_UnlockWorldBtn"));
            // The restart comes before the world button is pressed, so the offer of the next world
            // must survive it.
            Restart();
            Press("m_UnlockWorldBtn");
            Press("m_BtnUnlock");
            EngineLoop.Run(1f);

            Assert.Equal(2, GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
            Assert.Equal(new[] { 2001, 2002, 2003, 2004, 2005, 2006 }, HarborMgr.S.HarborList.Select(h => h.HarborId));
            Assert.Equal(TDGlobalConfigTable.GetInitGold(), Gold);
            // World 2 starts with the initial gold again and with 118 talent points: 100 plus 3,
            // 4, 5 and 6.
            Assert.Equal(100 + 3 + 4 + 5 + 6, GameDataMgr.S.GetTalentData().m_TPCount);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.BuyShipPanel);
            Assert.Equal("Bronze Age Ship 1", GameObject.Find("m_ShipName").GetComponent<Text>().text);
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void ClosingTheWorldPanelShowsAButtonThatReopensIt()
        {
            StartGame(1000);
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.WorldUnlockPanel);
            Press("m_BtnClose");
            Assert.Null(Object.FindObjectOfType<WorldUnlockedPanel>());

            Press("m_UnlockWorldBtn");

            Assert.NotNull(Object.FindObjectOfType<WorldUnlockedPanel>());
            Assert.Null(GameObject.Find("m_UnlockWorldBtn"));
        }

        [Fact]
        public void OnlyABeforeLastWorldsTipOffersTheNextWorld()
        {
            StartGame(1000);
            foreach (int world in new[] { 3, 4 })
            {
                // Worlds 3 and 4 are each set directly, and the tip panel is opened twice for
                // each.
                GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex = world;
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.UnlockWorldTipPanel);
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.UnlockWorldTipPanel);
                int panelChanges = 0;
                // The counter is registered after the tip panels open, so it counts only the panel
                // changes caused by pressing OK.
                EventSystem.S.Register(EngineEventID.OnPanelUpdate, (key, param) => panelChanges++);
                Press("m_OkBtn");
                // Only world 3 must open the world unlock panel, with two panel changes; world 4
                // gives one change and no panel.
                Assert.Equal(world < 4, Object.FindObjectOfType<WorldUnlockedPanel>() != null);
                Assert.Equal(world < 4 ? 2 : 1, panelChanges);
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.WorldUnlockPanel);
                EngineLoop.Frame();
            }
        }
    }
}
