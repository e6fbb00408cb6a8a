using System;
using System.Collections.Generic;
using System.IO;
using Ixberex;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of every test: a fresh scene, fresh singletons, Unity's random from one seed, its own save folder, and the log lines
    /// the game writes.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> m_Logs = new List<string>();
        protected readonly string m_DataPath;

        protected GameTest()
        {
            m_DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_DataPath);
            EngineLoop.Reset();
            ResetSingletons();
            UnityEngine.Random.InitState(0);
            Application.logMessageReceived += OnLog;
        }

        public virtual void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            EngineLoop.Reset();
            ResetSingletons();
            if (Directory.Exists(m_DataPath))
            {
                Directory.Delete(m_DataPath, true);
            }
        }

        /// <summary>Starts the game from its start object and runs until the gameplay has begun.</summary>
        protected void StartGame()
        {
            new GameObject("GameMgr").AddComponent<SydaTia.Game.GameMgr>();
            for (int i = 0; i < 40 && !m_Logs.Contains("Game start complete"); i++)
            {
                EngineLoop.Frame();
            }
            EngineLoop.Frame();
        }

        /// <summary>Quits the app and starts it again on the same save.</summary>
        protected void Restart()
        {
            EngineLoop.Quit();
            EngineLoop.Reset();
            ResetSingletons();
            m_Logs.Clear();
            StartGame();
        }

        /// <summary>
        /// Presses the active button or toggle of that name that lies on top (under the parent of
        /// that name, if one is given).
        /// </summary>
        protected static void Press(string name, string parent = null)
        {
            UnityEngine.UI.Selectable found = null;
            foreach (UnityEngine.UI.Selectable s in Object.FindObjectsOfType<UnityEngine.UI.Selectable>())
            {
                if (s.name == name && (parent == null || s.transform.parent.name == parent))
                {
                    found = s;
                }
            }
            Assert.NotNull(found);
            found.Press();
            EngineLoop.Frame();
        }

        /// <summary>Claims a level-up that opened, and turns down the rating it asks for.</summary>
        protected static void ClaimLevelUp()
        {
            if (Object.FindObjectOfType<SydaTia.Game.PlayerUpLvPanel>() != null)
            {
                Press("m_BtnFx");
                EngineLoop.Run(0.2f);
                UIMgr.S.ClosePanelAsUIID(EngineUI.RatePanel);
                UIMgr.S.ClosePanelAsUIID(SydaTia.Game.UIID.StarRatePanel);
                EngineLoop.Frame();
            }
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            m_Logs.Add((type == LogType.Log ? "" : type + ": ") + condition);
        }

        /// <summary>Log lines that report an exception in game code.</summary>
        protected IEnumerable<string> Exceptions
        {
            get { return m_Logs.FindAll(l => l.StartsWith("Exception")); }
        }

        protected static void ResetSingletons()
        {
            MonoSingleton.isApplicationQuit = false;
            foreach (Type t in typeof(Log).Assembly.GetTypes())
            {
                foreach (Type generic in new[] { typeof(TSingleton<>), typeof(TMonoSingleton<>) })
                {
                    if (t.IsGenericTypeDefinition || t.BaseType == null || !t.BaseType.IsGenericType || t.BaseType.GetGenericTypeDefinition() != generic)
                    {
                        continue;
                    }
                    generic.MakeGenericType(t).GetField("s_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                }
            }
        }
    }
}
