// Stand-in for UnityEngine (Unity engine): Application — paths, version and links; the data folder can be moved by SWORDMAN_DATA_PATH.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("SWORDMAN_DATA_PATH");
                return string.IsNullOrEmpty(setting) ? Path.Combine(Path.GetTempPath(), "SwordMan") : setting;
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        // The game is a mobile game built for Android.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static int targetFrameRate { get; set; } = -1;

        // The network is the in-process game-server stand-in, so it is always reachable.
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
        }
    }
}
