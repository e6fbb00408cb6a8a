using System;
using System.Collections.Generic;
using System.Text;
using Ixberex;
using Ixberex.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests : GameTest
    {
        [Fact]
        public void TestPrintsTheUtcTimeWhenAIsPressed()
        {
            new GameObject("Test").AddComponent<global::Test>();
            EngineLoop.Frame();
            Assert.Empty(m_Logs);

            Input.PressKey(KeyCode.A);
            EngineLoop.Frame();

            DateTime printed = DateTime.Parse(Assert.Single(m_Logs), System.Globalization.CultureInfo.InvariantCulture);
            Assert.True(Math.Abs((DateTime.UtcNow - printed).TotalSeconds) < 5);
            EngineLoop.Frame();
            Assert.Single(m_Logs);
        }

        [Fact]
        public void EventSystemDeliversToEachListenerUntilUnregistered()
        {
            List<string> got = new List<string>();
            OnEvent first = (key, param) => got.Add("first " + key + " " + param[0]);
            OnEvent second = (key, param) => got.Add("second " + key + " " + param.Length);

            Assert.True(EventSystem.S.Register(EngineEventID.OnPanelUpdate, first));
            Assert.False(EventSystem.S.Register(EngineEventID.OnPanelUpdate, first));
            EventSystem.S.Register((int)EngineEventID.OnPanelUpdate, second);

            Assert.True(EventSystem.S.Send(EngineEventID.OnPanelUpdate, 7));
            Assert.Equal(new[] { "first 10002 7", "second 10002 1" }, got);

            got.Clear();
            EventSystem.S.UnRegister(EngineEventID.OnPanelUpdate, first);
            EventSystem.S.Send((int)EngineEventID.OnPanelUpdate, 8);
            Assert.Equal(new[] { "second 10002 1" }, got);

            EventSystem.S.UnRegister(EngineEventID.OnPanelUpdate, second);
            Assert.False(EventSystem.S.Send(EngineEventID.OnPanelUpdate));
        }

        [Fact]
        public void TimerRepeatsAsAskedAndStopsOnCancel()
        {
            List<int> once = new List<int>();
            List<int> thrice = new List<int>();
            List<int> forever = new List<int>();
            Timer.S.Post2Really(once.Add, 1f);
            Timer.S.Post2Scale(thrice.Add, 0.5f, 3);
            int id = Timer.S.Post2Really(forever.Add, 1f, -1);
            Assert.True(id > 0);

            EngineLoop.Run(0.9f);
            Assert.Empty(once);
            EngineLoop.Run(3.1f);

            Assert.Equal(new[] { 1 }, once);
            Assert.Equal(new[] { 1, 2, 3 }, thrice);
            Assert.Equal(new[] { 1, 2, 3, 4 }, forever);

            Timer.S.Cancel(id);
            EngineLoop.Run(3f);
            Assert.Equal(4, forever.Count);
        }

        [Fact]
        public void String2IntArraySplitsOnBarsWithNegativesAndGivesNothingForEmpty()
        {
            Assert.Empty(Helper.String2IntArray(""));
            Assert.Empty(Helper.String2IntArray(null));
            Assert.Equal(new[] { 3, -2, 7 }, Helper.String2IntArray("3|-2|7"));
        }

        [Fact]
        public void DataStreamReaderSkipsAnUnknownColumn()
        {
            byte[] data = Encoding.UTF8.GetBytes("Id\tNote\tName\n1\tignored\talpha\n2\t\tbeta\n");
            DataStreamReader reader = new DataStreamReader(data);
            int[] fields = reader.GetFieldIndex(new Dictionary<string, int> { { "Id", 0 }, { "Name", 1 } });

            Assert.Equal(2, reader.GetRowCount());
            Assert.Equal(new[] { 0, -1, 1 }, fields);

            List<string> rows = new List<string>();
            for (int row = 0; row < 2; row++)
            {
                int id = 0;
                string name = null;
                int index;
                while ((index = reader.MoreFieldOnRow()) != -1)
                {
                    switch (fields[index])
                    {
                        case 0:
                            id = reader.ReadInt();
                            break;
                        case 1:
                            name = reader.ReadString();
                            break;
                    }
                }
                rows.Add(id + ":" + name);
            }
            Assert.Equal(new[] { "1:alpha", "2:beta" }, rows);
        }
    }
}
