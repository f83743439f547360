// Stand-in for Firebase.RemoteConfig.FirebaseRemoteConfig (Google Firebase SDK): no remote values arrive, so every value is the default the game set.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

        static FirebaseRemoteConfig()
        {
            EngineHost.Resetting += defaults.Clear;
        }

        public static void SetDefaults(IDictionary<string, object> defaultValues)
        {
            foreach (KeyValuePair<string, object> pair in defaultValues)
            {
                defaults[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// This finishes before returning and ignores cacheExpiration; the SDK fetches over the
        /// network and honours the cache time.
        /// </summary>
        public static StandInTask FetchAsync(TimeSpan cacheExpiration)
        {
            return new StandInTask(() => { });
        }

        public static bool ActivateFetched()
        {
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            return new ConfigValue(defaults.TryGetValue(key, out object value) ? value : null);
        }
    }
}
