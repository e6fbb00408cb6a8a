/*
 * Checks that the Test component logs nothing until A is pressed, then logs exactly one UTC time
 * that is within five seconds of now, and logs nothing more on the next frame.
 */
using System;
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
    }
}
