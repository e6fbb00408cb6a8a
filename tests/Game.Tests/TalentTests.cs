/*
 * Buys talents with TP through the talent panel, checks the level, cost and TP labels, and checks
 * that an upgrade is refused when TP runs short. After a restart, the levels and the remaining TP
 * must be unchanged.
 */
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TalentTests : GameTest
    {
        private static string TextOf(string path)
        {
            return Object.FindObjectOfType<TalentPanel>().transform.Find(path).GetComponent<Text>().text;
        }

        private static TalentData Talents
        {
            get { return GameDataMgr.S.GetTalentData(); }
        }

        [Fact]
        public void TheTalentButtonOpensTalentsThatTPLearnAndARestartKeeps()
        {
            // Marks guides 1 to 6 as finished before start.
            for (int i = 1; i <= 6; i++)
            {
                PlayerPrefs.SetInt("GuideFinish_" + i, 1);
            }
            StartGame();
            EventSystem.S.Send(EventID.OnAddTPCount, 12);
            Press("m_TalentBtn");

            // The first upgrade takes 12 TP to 7, so it cost 5, and the item's next cost reads 10.
            Press("m_UpgradeBtn", "m_TalentItems0");
            Assert.Equal("1/5", TextOf("m_TalentItems0/m_LevelText"));
            Assert.Equal("10", TextOf("m_TalentItems0/m_CostText"));
            Assert.Equal(7, Talents.m_TPCount);

            // The next level costs 10, more than the 7 TP left, so the level stays at 1 and TP
            // stays at 7.
            Press("m_UpgradeBtn", "m_TalentItems0");
            Assert.Equal("Not enough TP", Object.FindObjectOfType<FloatMessagePanel>().transform.Find("m_MessageText").GetComponent<Text>().text);
            Assert.Equal(1, Talents.GetTalentLevel((int)TalentData.TalentType.FindTresureBox));
            Assert.Equal(7, Talents.m_TPCount);

            // The third item's upgrade takes TP from 7 to 2, and the restart must keep both
            // level-1 talents and the 2 TP.
            Press("m_UpgradeBtn", "m_TalentItems2");
            Restart();

            Assert.Equal(1, Talents.GetTalentLevel((int)TalentData.TalentType.FindTresureBox));
            Assert.Equal(1, Talents.GetTalentLevel((int)TalentData.TalentType.BoatIncome));
            Assert.Equal(2, Talents.m_TPCount);
            Assert.Empty(Exceptions);
        }
    }
}
