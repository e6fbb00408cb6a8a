/*
 * Drives the shop panel through simulated presses and engine frames, then checks the player's
 * diamonds, gold and tool timers, the panel's texts, and the log lines written by ads and billing.
 * OpenShop starts the game and stores the found panel in m_Shop, and every later Press and TextOf
 * call reads from it. Player is looked up again on each access, so assertions see the data after
 * each step. The billing test flags are static, so Dispose clears them after every test. Every
 * expected balance assumes a fresh player holding 20 diamonds.
 */
using System.Linq;
using Billing;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Set by OpenShop to the panel found right after opening; a panel reopened later is a new
        /// object, so the close test looks it up again rather than using this field.
        /// </summary>
        private ShopPanel m_Shop;

        private static PlayerInfoData Player
        {
            get { return GameDataMgr.S.GetPlayerInfoData(); }
        }

        /// <summary>
        /// Clears both static billing flags before the base teardown, so a test that sets them
        /// cannot change the purchases of the next test.
        /// </summary>
        public override void Dispose()
        {
            BillingClient.testSubscribed = false;
            BillingClient.testPurchaseSucceeds = false;
            base.Dispose();
        }

        /// <summary>Starts the game, opens the shop from the main panel and presses a tab's toggle (-1: none).</summary>
        private void OpenShop(int tab)
        {
            // A tab of -1 only opens the shop, leaving it on whichever tab the panel shows by
            // default.
            StartGame();
            Press(Object.FindObjectOfType<MainGamePanel>(), "m_ShopBtn");
            m_Shop = Object.FindObjectOfType<ShopPanel>();
            if (tab >= 0)
            {
                Press(m_Shop, "m_Toggles" + tab);
            }
        }

        /// <summary>
        /// Resolves the path relative to the panel's transform and presses its Selectable. It then
        /// runs one frame so the click's effects have happened before the caller asserts.
        /// </summary>
        private static void Press(Component panel, string path)
        {
            panel.transform.Find(path).GetComponent<Selectable>().Press();
            EngineLoop.Frame();
        }

        /// <summary>
        /// Reads the label as it is now and runs no frame, so callers that need a refresh must
        /// advance the engine first.
        /// </summary>
        private static string TextOf(Component panel, string path)
        {
            return panel.transform.Find(path).GetComponent<Text>().text;
        }

        [Fact]
        public void TheMainPanelOpensTheShopAndEachTabShowsItsTitle()
        {
            OpenShop(0);
            Assert.Equal("Diamond Shop", TextOf(m_Shop, "m_Title"));
            Press(m_Shop, "m_Toggles1");
            Assert.Equal("Member", TextOf(m_Shop, "m_Title"));
            Press(m_Shop, "m_Toggles2");
            Assert.Equal("Tool Shop", TextOf(m_Shop, "m_Title"));
            Assert.Empty(Exceptions);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheShopClosesThroughTheInterstitialOrWithTheBackKey(bool byButton)
        {
            OpenShop(-1);
            if (byButton)
            {
                Press(m_Shop, "m_BtnCloseUI");
            }
            else
            {
                Input.PressKey(KeyCode.Escape);
            }
            // Lets 0.2 seconds of engine time pass so the close can finish before the panel's
            // absence is checked.
            EngineLoop.Run(0.2f);

            Assert.Null(Object.FindObjectOfType<ShopPanel>());
            // Only the close button logs the interstitial; the back key closes the shop without an
            // ad.
            Assert.Equal(byButton, m_Logs.Contains("AdDisplayer: show Inter0 for ShopPanelBack"));
            if (byButton)
            {
                // A second open and close by button must not log another Inter0 show, so across
                // both closes exactly one such line exists.
                Press(Object.FindObjectOfType<MainGamePanel>(), "m_ShopBtn");
                Press(Object.FindObjectOfType<ShopPanel>(), "m_BtnCloseUI");
                EngineLoop.Run(0.2f);
                Assert.Null(Object.FindObjectOfType<ShopPanel>());
                Assert.Single(m_Logs, l => l.StartsWith("AdDisplayer: show Inter0"));
            }
        }

        [Fact]
        public void AGoldPackTradesItsCostForTheFactorTimesTheIncome()
        {
            OpenShop(2);
            long gold = Player.GetGoldCount();
            Press(m_Shop, "m_GoldItems0/m_ItemButton");

            // The first gold item is checked against shop row 2001. For example, a cost of 5 and a
            // config value of 3 would leave 15 diamonds and add 5 × 3 × 100 = 1500 gold.
            int cost = int.Parse(TDShopItemTable.GetData(2001).value);
            Assert.Equal(20 - cost, (int)Player.m_DiamondCount);
            Assert.Equal(gold + cost * long.Parse(TDGlobalConfigTable.GetData(1008).value) * 100, Player.GetGoldCount());
            Assert.Equal(new[] { "60K", "300K", "600K" }, new[] { 0, 1, 2 }.Select(i => TextOf(m_Shop, "m_GoldItems" + i + "/m_GetGoldText")));
        }

        [Fact]
        public void ToolsBuyTheirTimeWhichStacksRunsAndShowsItsBuffWhileTooFewDiamondsBuyNothing()
        {
            OpenShop(2);
            Press(m_Shop, "m_GoldItems1/m_ItemButton");
            // The second gold pack costs more than the 20 starting diamonds, so the press shows
            // the message and leaves the balance at 20.
            Assert.Equal("Not enough diamonds", TextOf(Object.FindObjectOfType<FloatMessagePanel>(), "m_MessageText"));
            Assert.Equal(20, (int)Player.m_DiamondCount);

            // The first two tools together spend exactly the 20 starting diamonds, and neither
            // starts the ship discount timer.
            Press(m_Shop, "m_ToolItems0/m_ItemButton");
            Press(m_Shop, "m_ToolItems1/m_ItemButton");
            Assert.Equal(0, (int)Player.m_DiamondCount);
            Assert.Equal(0, Player.BuyShipDicountTime);

            // Adding 70 diamonds pays for all three tools exactly, so the balance ends at zero
            // again. Tool 0 is now bought twice, which doubles the telescope time.
            EventSystem.S.Send(EventID.OnAddDiamondCount, 70);
            for (int i = 0; i < 3; i++)
            {
                Press(m_Shop, "m_ToolItems" + i + "/m_ItemButton");
            }
            Assert.Equal(0, (int)Player.m_DiamondCount);
            Assert.Equal(2 * TDGlobalConfigTable.GetToolTelescopeTime(), Player.TreasureToolTime);
            // After two seconds of engine time, each timer reads two less than its bought
            // duration.
            EngineLoop.Run(2f);

            Assert.Equal(2 * TDGlobalConfigTable.GetToolTelescopeTime() - 2, Player.TreasureToolTime);
            Assert.Equal(TDGlobalConfigTable.GetBuildShipTime() - 2, Player.BuyShipDicountTime);
            Assert.Equal(TDGlobalConfigTable.GetCargoTime() - 2, Player.ShipIncomeTime);
            MainGamePanel main = Object.FindObjectOfType<MainGamePanel>();
            foreach (string buff in new[] { "m_TelescopeTool", "m_BuyshipDiscount", "m_IncomeTool" })
            {
                Assert.True(main.transform.Find("m_RightToolBuffCtrl/" + buff).gameObject.activeSelf);
            }

            // Pressing the current tab's toggle twice, then running one second, makes the tool
            // list show the telescope's remaining time formatted from the live value.
            Press(m_Shop, "m_Toggles2");
            Press(m_Shop, "m_Toggles2");
            EngineLoop.Run(1f);
            Assert.Equal(DateFormatHelper.FormatTime(Player.TreasureToolTime), TextOf(m_Shop, "m_ToolItems0/m_TimeLefText"));
        }

        [Fact]
        public void TheFreeGemsAdOpensTheRewardPopupWhichPays()
        {
            OpenShop(2);
            // Drops the label's first character and parses the rest as the number of gems the ad
            // grants.
            int gems = int.Parse(TextOf(m_Shop, "m_GetAdGemText").Substring(1));
            Press(m_Shop, "m_AdButton");
            // One more frame is run after the press so the reward popup exists before its confirm
            // button is looked up.
            EngineLoop.Frame();
            Press(Object.FindObjectOfType<PopRewardPanel>(), "m_ConfirmButton");
            EngineLoop.Run(3f);

            Assert.Equal(20 + gems, (int)Player.m_DiamondCount);
        }

        [Fact]
        public void TheVipTabShowsItsBenefitsAndOpensTermsAndPrivacy()
        {
            OpenShop(1);
            // Cleared after opening so that only the two link presses are recorded, in press
            // order.
            Application.openedUrls.Clear();
            Press(m_Shop, "m_TermBtn");
            Press(m_Shop, "m_PrivateBtn");

            Assert.Equal("50 diamonds every day", TextOf(m_Shop, "m_GetDiamondText"));
            Assert.Equal("+4 ship slots", TextOf(m_Shop, "m_ShipPlaceText"));
            Assert.Equal(new[] { "https://policies.example/terms-of-use.html", "https://policies.example/privacy-policy.html" }, Application.openedUrls);
        }

        [Fact]
        public void SubscribingAsksBillingEachTimeTheTabOpensAndGrantsNothing()
        {
            OpenShop(1);
            // Subscribes, leaves and reopens the member tab, then subscribes again. Each request
            // fails while testPurchaseSucceeds is false, so two failure lines appear and nothing
            // is granted.
            Press(m_Shop, "m_SubscripteBtn");
            Press(m_Shop, "m_Toggles1");
            Press(m_Shop, "m_Toggles1");
            Press(m_Shop, "m_SubscripteBtn");
            EngineLoop.Frame();

            Assert.Equal(2, m_Logs.Count(l => l == "Billing: purchase of YOUR_SUBSCRIPTION_PRODUCT_ID failed (unpaid)"));
            Assert.False(TMonoSingleton<SubscripteMgr>.S.GetHasSubscripted());
            Assert.Equal(20, (int)Player.m_DiamondCount);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AGemPackAsksBillingAndGrantsItsDiamondsOnlyWhenThePurchaseGoesThrough(bool paid)
        {
            OpenShop(0);
            // Set after the shop opens and before the pack is pressed, so only this purchase uses
            // the chosen outcome.
            BillingClient.testPurchaseSucceeds = paid;
            string product = null;
            // Records the product id from the success event's first parameter; it stays null if
            // the event is never sent.
            EventSystem.S.Register(SDKEventID.OnPurchaseSuccess, (key, param) => product = (string)param[0]);
            Press(m_Shop, "m_PackRoot/GemPack_gem_pack_2");
            EngineLoop.Frame();

            Assert.Contains("Billing: purchase asked for gem_pack_2 (inapp)", m_Logs);
            // A paid gem_pack_2 adds 550 diamonds to the starting 20; an unpaid one adds nothing.
            Assert.Equal(20 + (paid ? 550 : 0), (int)Player.m_DiamondCount);
            Assert.Equal(paid ? "gem_pack_2" : null, product);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheRunningGameGivesTheSubscriberBonusOnlyWhenBillingReportsASubscription(bool subscribed)
        {
            // Both values are set before the game starts, so the running game sees the
            // subscription state and treats the first guide as finished.
            BillingClient.testSubscribed = subscribed;
            PlayerPrefs.SetInt("GuideFinish_1", 1);
            OpenShop(1);
            Press(m_Shop, "m_SubscripteBtn");
            SubsRewardPanel bonus = Object.FindObjectOfType<SubsRewardPanel>();
            // When subscribed, pressing the button shows the bonus panel and asks billing for
            // nothing. When not subscribed, a purchase is requested and no bonus panel appears.
            Assert.Equal(subscribed, bonus != null);
            Assert.Equal(!subscribed, m_Logs.Any(l => l.StartsWith("Billing: purchase asked")));
            if (subscribed)
            {
                Press(bonus, "m_ClaimBtn");
                Assert.Equal(20 + TDGlobalConfigTable.GetMemberDiamond(), (int)Player.m_DiamondCount);
            }
        }
    }
}
