// Stand-in for Firebase's analytics (Firebase.Analytics): the analytics service is not rebuilt;
// this records each event it is sent and prints it.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>Stand-in only: every event logged, as "name" or "name parameter=value".</summary>
        public static readonly List<string> loggedEvents = new List<string>();

        public static void LogEvent(string name)
        {
            Record(name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private static void Record(string text)
        {
            loggedEvents.Add(text);
            Debug.Log("Analytics: " + text);
        }
    }
}
