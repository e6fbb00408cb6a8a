/*
 * Drives a save callback. It calls onSave(false) whenever a second of unscaled time has passed,
 * and onSave(true) when the app pauses or quits.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 存档的自动保存：每秒保存一次改动，应用切到后台或退出时全部保存
    /// </summary>
    public class DataAutoSaver : MonoBehaviour
    {
        private const float SAVE_INTERVAL = 1f;

        public Action<bool> onSave;

        private float m_LastSaveTime;

        private void Update()
        {
            // m_LastSaveTime starts at 0, so the first save comes once unscaled time reaches one
            // second.
            if (Time.unscaledTime - m_LastSaveTime >= SAVE_INTERVAL)
            {
                m_LastSaveTime = Time.unscaledTime;
                onSave(false);
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                onSave(true);
            }
        }

        private void OnApplicationQuit()
        {
            onSave(true);
        }
    }
}
