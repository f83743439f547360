/*
 * Keeps on-device counts of completed levels and in-app purchases in PlayerPrefs and reports level
 * progress to Firebase user properties. Each level's count is stored under a key joined from the
 * stats prefix and the level name. The start, failed and completed properties are only sent while
 * that level's stored count is still zero, so replays of a finished level leave them unchanged.
 */
using UnityEngine;
using Sydelio.Common;

namespace Sydelio.Common
{
    public class Users
    {
        private const string StatsLevelCompleted = "stats_level_end";
        private const string IapCounter = "iap_counter";
        private const string LastLevelStart = "last_level_start";
        private const string Level = "level";
        private const string LastLevelCompleted = "last_level_end";
        private const string LastLevelFailed = "last_level_failed";

        public static int GetNumberOfCompletedLevel(string levelName)
        {
            // A level name that was never completed has no stored key, so the default of 0 is
            // returned.
            var key = FastStrings.Join("_", StatsLevelCompleted, levelName);
            var count = PlayerPrefs.GetInt(key, 0);
            return count;
        }

        public static int SetLevelComplete(string levelName)
        {
            var currentValue = GetNumberOfCompletedLevel(levelName);
            // Only the first completion is reported as the last completed level, and later
            // completions just raise the count.
            if (currentValue == 0)
            {
                SetUserProperty(LastLevelCompleted, levelName);
            }

            var newValue = currentValue + 1;

            PlayerPrefs.SetInt(FastStrings.Join("_", StatsLevelCompleted, levelName), newValue);
            // Returns the count from before this call, so the first completion returns 0 while 1
            // is stored.
            return currentValue;
        }

        public static void SetLevel(string levelName)
        {
            SetUserProperty(Level, levelName);
        }

        public static void SetLastLevelStart(string levelName)
        {
            // The check reads the completion count, so it should run before SetLevelComplete for
            // the same level; once that has stored 1, the property is no longer sent.
            if (GetNumberOfCompletedLevel(levelName) == 0)
            {
                SetUserProperty(LastLevelStart, levelName);
            }
        }

        public static void SetLastLevelFailed(string levelName)
        {
            if (GetNumberOfCompletedLevel(levelName) == 0)
            {
                SetUserProperty(LastLevelFailed, levelName);
            }
        }

        /// <summary>
        /// Increment Iap Counter
        /// With value = value + 1
        /// </summary>
        public static void IncrementIapCounter()
        {
            // A first purchase stores 1 and reports "1" as the user property; each later call adds
            // one to the stored count.
            var value = PlayerPrefs.GetInt(IapCounter, 0) + 1;
            PlayerPrefs.SetInt(IapCounter, value);
            SetUserProperty(IapCounter, value.ToString());
        }

        /// <summary>
        /// Shortcut to set user property.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public static void SetUserProperty(string key, string value)
        {
            MonoService<FirebaseService>.Instance.SetUserProperty(key, value);
        }
    }
}
