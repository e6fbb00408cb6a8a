using System;
using System.Collections.Generic;
using System.IO;
using Ixberex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of every test: a fresh scene, fresh singletons, its own save folder, and the log lines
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
