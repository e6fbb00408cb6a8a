/*
 * Drives the player-info panel, its tabs, the sound settings, the level-up panel and the rate
 * prompts through the running game. Panels are found as active children of the UI root, and
 * controls are pressed by name inside them. The tests check text, toggles, PlayerPrefs and m_Logs.
 * One test restarts the game in place to show that a setting survives the restart.
 */
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PlayerInfoTests : GameTest
    {

        /// <summary>The open panel of that name, or null.</summary>
        private static Transform Panel(string name)
        {
            // Looks only at direct children of the UI root and skips inactive ones, so a closed
            // but pooled panel reads as null.
            Transform root = TMonoSingleton<UIMgr>.S.uiRoot;
            return Enumerable.Range(0, root.childCount).Select(root.GetChild).FirstOrDefault(t => t.name == name && t.gameObject.activeSelf);
        }

        private static void Press(Transform panel, string name)
        {
            // Any Selectable is accepted, so the same helper presses buttons and toggles.
            panel.Find(name).GetComponent<Selectable>().Press();
        }

        private static string[] Texts(Transform panel, string name)
        {
            // Collects the text of every descendant with that name in hierarchy order. Tests pick
            // entries by index, for example the second itemValueText.
            return panel.GetComponentsInChildren<Transform>().Where(t => t.name == name).Select(t => t.GetComponent<Text>().text).ToArray();
        }

        private Transform OpenPlayerInfo()
        {
            // The info button sits on the main game panel, which must already be open.
            Press(Panel("MainGamePanel"), "m_PlayerInfoBtn");
            return Panel("PlayerInfoPanel");
        }

        [Fact]
        public void TheInfoButtonOpensThePlayerTheShipCollectionAndTheSettingsTabs()
        {
            StartGame();
            // One monster kill sent before opening makes the first collection count 1 and the
            // second 0.
            EventSystem.S.Send(EventID.OnMonsterKilled, 1001);
            Transform panel = OpenPlayerInfo();

            Assert.Equal("Captain", Texts(panel, "m_Title")[0]);
            Assert.Equal("1", Texts(panel, "itemValueText")[1]);
            Assert.Equal(new[] { "1", "0" }, Texts(panel, "countText"));

            Press(panel, "m_Toggles1");
            Assert.Equal("Ship Handbook", Texts(panel, "m_Title")[0]);
            // Each of worlds 1 to 4 has a container m_WorldShips0 to m_WorldShips3, named
            // zero-based, and its child count must match the ship table.
            for (int world = 1; world <= 4; world++)
            {
                Assert.Equal(TDShipTable.GetWorldShipCount(world), panel.Find("m_WorldShips" + (world - 1)).childCount);
            }
            Transform first = panel.Find("m_WorldShips0").GetChild(0);
            // The first ship is shown unlocked with none bought.
            Assert.False(first.Find("m_ShipLockedIcon").gameObject.activeSelf);
            Assert.Equal("0", first.Find("m_ShipBoughtNumText").GetComponent<Text>().text);

            Press(panel, "m_Toggles2");
            Assert.Equal("Settings", Texts(panel, "m_Title")[0]);
            Assert.True(panel.Find("m_MusicToggle").GetComponent<Toggle>().isOn);
            Assert.True(panel.Find("m_SoundToggle").GetComponent<Toggle>().isOn);
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void TheSoundSwitchedOffStaysOffAfterARestart()
        {
            StartGame();
            Transform panel = OpenPlayerInfo();
            Press(panel, "m_Toggles2");
            Press(panel, "m_SoundToggle");
            Assert.False(TMonoSingleton<AudioMgr>.S.isSoundEnable);

            // Engine time, singletons and logs are cleared but PlayerPrefs is not. The second
            // start therefore reads the saved sound setting while music stays on.
            EngineLoop.Reset();
            ResetSingletons();
            m_Logs.Clear();
            StartGame();
            panel = OpenPlayerInfo();
            Press(panel, "m_Toggles2");

            Assert.False(panel.Find("m_SoundToggle").GetComponent<Toggle>().isOn);
            Assert.True(panel.Find("m_MusicToggle").GetComponent<Toggle>().isOn);
            Assert.False(TMonoSingleton<AudioMgr>.S.isSoundEnable);
            Assert.True(TMonoSingleton<AudioMgr>.S.isMusicEnable);
        }

        [Fact]
        public void AGainedLevelOpensItsPanelWhoseClaimPaysClosesThroughTheInterstitialAndAsksForARating()
        {
            StartGame();
            PlayerInfoData player = GameDataMgr.S.GetPlayerInfoData();
            long gold = player.GetGoldCount();
            int diamonds = player.m_DiamondCount;

            // 100 experience raises the player to level 2, whose panel offers 5 diamonds.
            EventSystem.S.Send(EventID.OnAddExp, 100);
            Transform panel = Panel("PlayerUpLvPanel");
            Assert.Equal("2", Texts(panel, "m_TxtLevel")[0]);
            Assert.Equal("+5", Texts(panel, "m_TxtDiamondAddSum")[0]);

            // The claim button is pressed twice, and the asserted totals show a single payment of
            // 4000 gold and 5 diamonds.
            Press(panel, "m_BtnFx");
            Press(panel, "m_BtnFx");
            Assert.Equal(gold + 4000, player.GetGoldCount());
            Assert.Equal(diamonds + 5, (int)player.m_DiamondCount);
            // The claim goes through the interstitial ad and then the rate panel. The level panel
            // is gone one frame later.
            Assert.Contains("AdDisplayer: show Inter0 for PlayerLevelUp", m_Logs);
            Assert.NotNull(Panel("RatePanel"));
            EngineLoop.Frame();
            Assert.Null(Panel("PlayerUpLvPanel"));
            Assert.DoesNotContain(m_Logs, l => l.StartsWith("Error") || l.StartsWith("Exception"));
        }

        [Fact]
        public void OnlyALevelWithASlotRewardShowsItAndItsClaimRaisesTheShipLimit()
        {
            StartGame();
            EventSystem.S.Send(EventID.OnAddExp, 100);
            Transform panel = Panel("PlayerUpLvPanel");
            // Level 2 has no ship-slot reward, so that row is hidden.
            Assert.False(panel.Find("m_RTrsShipCione").gameObject.activeSelf);

            // 300 more experience reaches level 3, whose slot reward of one more ship is shown.
            EventSystem.S.Send(EventID.OnAddExp, 300);
            Assert.Equal("3", Texts(panel, "m_TxtLevel")[0]);
            Assert.True(panel.Find("m_RTrsShipCione").gameObject.activeSelf);
            Assert.Equal("+1", Texts(panel, "m_TxtShipCioneAddSum")[0]);
            long gold = GameDataMgr.S.GetPlayerInfoData().GetGoldCount();

            Press(panel, "m_BtnFx");
            Assert.Equal(gold + 13500, GameDataMgr.S.GetPlayerInfoData().GetGoldCount());
            // The claim pays 13500 gold and lifts ShipInUseMgr's private ship limit to 7, read
            // through reflection.
            Assert.Equal(7, typeof(ShipInUseMgr).GetField("m_MaxShipCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(TMonoSingleton<ShipInUseMgr>.S));
        }

        [Fact]
        public void AStarPickedRecordsTheRatingAndThePlayerIsNotAskedAgain()
        {
            StartGame();
            Application.openedUrls.Clear();
            EventSystem.S.Send(EventID.OnOpenRatePanel);
            Assert.NotNull(Panel("MaskPanel"));
            // Cancel closes the prompt and its mask and counts one opening in PlayerPrefs.
            Press(Panel("RatePanel"), "m_CancelButton");
            Assert.Null(Panel("MaskPanel"));
            Assert.Equal(1, PlayerPrefs.GetInt("OpenRatePanelCount"));

            // After one cancel, the next request shows the star panel instead of the plain prompt.
            EventSystem.S.Send(EventID.OnOpenRatePanel);
            Assert.Null(Panel("RatePanel"));
            // Picking a star records the rating and opens no URL; the panel closes within a
            // second.
            Press(Panel("StarRatePanel"), "m_StarToggles1");
            Assert.Equal(1, PlayerPrefs.GetInt("HasRate"));
            Assert.Empty(Application.openedUrls);
            EngineLoop.Run(1f);
            Assert.Null(Panel("StarRatePanel"));

            // Once rated, further requests show neither prompt.
            EventSystem.S.Send(EventID.OnOpenRatePanel);
            Assert.Null(Panel("RatePanel"));
            Assert.Null(Panel("StarRatePanel"));
        }

        [Fact]
        public void TheRatePanelsOkOpensTheStorePageAndCountsAsRated()
        {
            StartGame();
            Application.openedUrls.Clear();
            EventSystem.S.Send(EventID.OnOpenRatePanel);
            Press(Panel("RatePanel"), "m_OKButton");

            // OK opens exactly the MarketURL from the app config table and counts as rated, so
            // later requests show nothing.
            Assert.Equal(new[] { TDAppConfigTable.dataList.Find(c => c.key == "MarketURL").value }, Application.openedUrls);
            Assert.Null(Panel("RatePanel"));
            EventSystem.S.Send(EventID.OnOpenRatePanel);
            Assert.Null(Panel("RatePanel"));
            Assert.Null(Panel("StarRatePanel"));
        }
    }
}
