// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin): no Play Games service here. Activate makes it
// Social.Active; sign-in signs in a local player whose id and name are kept in persistentDataPath/playgames-player.json.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly LocalPlayer player = new LocalPlayer();

        static PlayGamesPlatform()
        {
            EngineHost.Resetting += () =>
            {
                instance = null;
                Social.Active = new Local();
            };
        }

        private PlayGamesPlatform()
        {
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public ILocalUser localUser
        {
            get { return player; }
        }

        /// <summary>
        /// The configuration is ignored here, whereas the plugin creates its instance with it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[Play Games] Activated: sign-in signs in the local player.");
            }

            Social.Active = Instance;
            return Instance;
        }

        public void SignOut()
        {
            player.authenticated = false;
        }

        /// <summary>
        /// Does nothing here, whereas the plugin places its popups by this gravity.
        /// </summary>
        public void SetGravityForPopups(Gravity gravity)
        {
        }

        private class LocalPlayer : ILocalUser
        {
            public string userName { get; private set; }

            public string id { get; private set; } = string.Empty;

            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                string file = Path.Combine(Application.persistentDataPath, "playgames-player.json");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    File.WriteAllText(file, new JObject { ["id"] = "g" + Guid.NewGuid().ToString("N").Substring(0, 20), ["userName"] = "Player" }.ToString());
                }

                JObject kept = JObject.Parse(File.ReadAllText(file));
                id = (string)kept["id"];
                userName = (string)kept["userName"];
                authenticated = true;
                // Sign-in always succeeds here, whereas the plugin's callback can report false.
                callback(true);
            }
        }
    }
}
