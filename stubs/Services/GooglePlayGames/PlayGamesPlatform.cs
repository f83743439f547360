// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin): no Play Games here; sign-in goes through UnityEngine.Social, which fails.
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private PlayGamesPlatform()
        {
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[Play Games] Activated: no Play Games service here, sign-in fails.");
            }

            return Instance;
        }

        public void SignOut()
        {
        }

        public void SetGravityForPopups(Gravity gravity)
        {
        }
    }
}
