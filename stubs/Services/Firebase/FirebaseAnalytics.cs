// Stand-in for Firebase.Analytics.FirebaseAnalytics (Google Firebase SDK): events and user properties are printed, not sent.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// The SDK drops events and properties whose names break its naming rules; here every name is
    /// printed as given.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Debug.Log(string.Format("[Analytics] {0} {1}={2}", name, parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Debug.Log(string.Format("[Analytics] {0} {1}={2}", name, parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log(string.Format("[Analytics] {0} {1}", name, string.Join(" ", parameters.Select(p => p.ToString()))));
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log(string.Format("[Analytics] user property {0}={1}", name, property));
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Debug.Log(string.Format("[Analytics] screen {0} ({1})", screenName, screenClass));
        }
    }
}
