// Stand-in for Firebase.FirebaseApp (Google Firebase SDK): the default app, always available; its database URL picks the tree.
using UnityEngine;

namespace Firebase
{
    public class FirebaseApp
    {
        private static FirebaseApp defaultInstance;

        static FirebaseApp()
        {
            EngineHost.Resetting += () => defaultInstance = null;
        }

        internal string DatabaseUrl { get; set; }

        public static FirebaseApp DefaultInstance
        {
            get { return defaultInstance ?? (defaultInstance = new FirebaseApp()); }
        }

        public static StandInTask<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return new StandInTask<DependencyStatus>(() => DependencyStatus.Available);
        }
    }
}
