// Stand-in for Firebase's analytics (Firebase.Analytics): the analytics service is not rebuilt;
// this prints each event it is sent.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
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
            Debug.Log("Analytics: " + text);
        }
    }
}
