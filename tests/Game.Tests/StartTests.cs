/*
 * Starts the game and checks from the log that the start nodes ran in order and every preloaded
 * table was parsed without errors. It then queries a few tables to show their data was loaded.
 */
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void TheStartRunsEveryNodeAndLoadsEveryTable()
        {
            StartGame();

            Assert.Equal(new[] { "ExecuteNode:InitEnvironmentNode", "ExecuteNode:LoadTableNode", "ExecuteNode:InitModuleNode", "ExecuteNode:LoginNode", "Game start complete" },
                m_Logs.Where(l => l.StartsWith("ExecuteNode:") || l == "Game start complete"));
            // Distinct makes a table logged more than once count once, so the count must equal the
            // number of tables in the preload list.
            Assert.Equal(TableConfig.preLoadTableArray.Length, m_Logs.Where(l => l.StartsWith("Parse Success")).Distinct().Count());
            Assert.DoesNotContain(m_Logs, l => l.StartsWith("Error") || l.StartsWith("Exception"));

            Assert.Equal(1001, TDShipTable.GetFirstShipIdInWorld(1));
            Assert.Equal(1, TDLevelTable.GetData(1).levelID);
            Assert.NotEqual("", TDConstTable.QueryString(ConstType.SOUND_HIT));
            // A lookup that returns its own key means the language table has no text for it, so
            // the result must differ from the key.
            Assert.NotEqual("ShopPanel_GemTab", TDLanguageTable.Get("ShopPanel_GemTab"));
        }
    }
}
