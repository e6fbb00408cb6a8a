/*
 * Sends custom events to Firebase Analytics. Events can carry an optional label or a numeric
 * value. A variant guarded by a PlayerPrefs flag logs each event name at most once per install.
 */
using Firebase.Analytics;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 数据统计：把自定义事件发给统计服务
    /// </summary>
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        private const string KEY_SENT_PREFIX = "AnalysisSent_";

        public void CustomEvent(string eventName, string label = null)
        {
            // A null label sends the bare event. An empty string still sends a label parameter.
            if (label == null)
            {
                FirebaseAnalytics.LogEvent(eventName);
            }
            else
            {
                FirebaseAnalytics.LogEvent(eventName, "label", label);
            }
        }

        /// <summary>
        /// Sent once in the app's whole life: a later call with the same event does nothing.
        /// </summary>
        public void CustomEventLifeCircleSingle(string eventName, string label = null)
        {
            if (PlayerPrefs.GetInt(KEY_SENT_PREFIX + eventName, 0) == 1)
            {
                return;
            }
            // The flag is keyed by the event name only, so the first call's label is the only one
            // ever sent.
            PlayerPrefs.SetInt(KEY_SENT_PREFIX + eventName, 1);
            CustomEvent(eventName, label);
        }

        public void CustomValueEvent(string eventName, float value)
        {
            FirebaseAnalytics.LogEvent(eventName, "value", value);
        }
    }
}
