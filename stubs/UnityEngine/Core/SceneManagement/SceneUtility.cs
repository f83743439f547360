// Stand-in for UnityEngine.SceneManagement (Unity engine): SceneUtility — the path of a scene in the build settings.
namespace UnityEngine.SceneManagement
{
    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return EngineHost.Builders.ContainsKey(buildIndex) ? "Assets/Scenes/Scene" + buildIndex + ".unity" : string.Empty;
        }
    }
}
