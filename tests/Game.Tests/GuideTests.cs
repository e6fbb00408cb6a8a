/*
 * Drives the tutorial by tapping the guide mask until no guide text is left on screen. It checks
 * the order of the texts, which guides end up finished, and the conditions that start later
 * guides. Words returns null when m_Words is absent, and that null ends every loop. The button
 * presses go through HarborTests.Press.
 */
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GuideTests : GameTest
    {
        private static string Words
        {
            get
            {
                GameObject words = GameObject.Find("m_Words");
                // Null when no guide text is on screen, which is how the loops below know the
                // guide steps have ended.
                return words == null ? null : words.GetComponent<Text>().text;
            }
        }

        /// <summary>Taps the guide words away and lets the next step come.</summary>
        private static void GoOn()
        {
            // The 0.2 seconds after the tap let the next step come up before Words is read again.
            HarborTests.Press("m_GuideMask");
            EngineLoop.Run(0.2f);
        }

        private static bool IsFinish(int guideId)
        {
            return TMonoSingleton<GuideMgr>.S.IsGuideFinish(guideId);
        }

        [Fact]
        public void ANewGameRunsItsFirstGuidesStepByStep()
        {
            StartGame();
            List<string> shown = new List<string>();
            while (Words != null)
            {
                shown.Add(Words);
                GoOn();
            }

            // A new game shows exactly these four texts, in this order, before the guide text goes
            // away.
            Assert.Equal(new[] { "Guide_101", "Guide_102", "Guide_201", "Guide_301" }.Select(TDLanguageTable.Get), shown);
            Assert.True(IsFinish(1) && IsFinish(2) && IsFinish(3));
            Assert.False(IsFinish(4) || IsFinish(5) || IsFinish((int)GuideID.MonsterCheck));
            Assert.Contains("Analytics: Guide_3_Done", m_Logs);
        }

        [Fact]
        public void TheIslandGuideOffersTheAdUnlockThenTheMonsterGuideRuns()
        {
            StartGame();
            while (Words != null)
            {
                GoOn();
            }
            // After the first guides, 5000 gold brings up the island guide's first text on the
            // next frame.
            EventSystem.S.Send(EventID.OnAddGoldCount, 5000L);
            EngineLoop.Frame();
            Assert.Equal(TDLanguageTable.Get("Guide_501"), Words);

            GoOn();
            HarborTests.Press("m_AdButton");
            EngineLoop.Run(0.2f);
            ClaimLevelUp();
            Assert.Equal(TDLanguageTable.Get("Guide_502"), Words);
            GoOn();
            Assert.True(IsFinish(5));
            Assert.Equal(TDLanguageTable.Get("Guide_601"), Words);
            GoOn();

            Assert.True(IsFinish((int)GuideID.MonsterCheck));
            // The test expects gold of 3500 plus level 2's gold reward once the monster guide has
            // finished.
            Assert.Equal(3500 + TDLevelTable.GetData(2).goldReward, GameDataMgr.S.GetPlayerInfoData().GetGoldCount());
        }

        [Fact]
        public void AGuideWhoseGoalIsMetIsSkippedAndTheTpGuideRecordsItWasShown()
        {
            // Marking the monster guide as shown before the start makes the monster check count as
            // finished without its steps appearing.
            PlayerPrefs.SetString("MonsterGuideShowed", "true");
            StartGame();
            while (Words != null)
            {
                GoOn();
            }
            Assert.True(IsFinish((int)GuideID.MonsterCheck));

            // Five talent points start the TP guide on the next frame, and the game saves that it
            // was shown.
            EventSystem.S.Send(EventID.OnAddTPCount, 5);
            EngineLoop.Frame();

            Assert.Equal(TDLanguageTable.Get("Guide_401"), Words);
            Assert.Equal("true", PlayerPrefs.GetString("TPGuideShowed", "false"));
        }

        [Fact]
        public void TheNoPanelAboveMainTriggerFollowsThePanelStack()
        {
            StartGame();
            while (Words != null)
            {
                GoOn();
            }
            List<bool> heard = new List<bool>();
            UINoPanelAboveMainTrigger trigger = new UINoPanelAboveMainTrigger();
            // The trigger reports false right after Start and stays false while the share panel is
            // open above the main panel.
            trigger.Start((ready, t) => heard.Add(ready));
            Assert.False(trigger.isReady);

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SharePanel);
            Assert.False(trigger.isReady);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.SharePanel);

            // Closing the share panel makes the trigger ready. The callback must hear exactly one
            // call, with true.
            Assert.True(trigger.isReady);
            Assert.Equal(new[] { true }, heard);
        }
    }
}
