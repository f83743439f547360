// Stand-in for UnityEngine.SceneManagement (Unity engine): SceneManager — loads a scene by running the builder the host registered for it.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings
        {
            get { return EngineHost.Builders.Count == 0 ? 0 : EngineHost.Builders.Keys.Max() + 1; }
        }

        // As in Unity the scene changes at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.LoadScene(sceneBuildIndex, true);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return EngineHost.LoadScene(sceneBuildIndex, false);
        }
    }
}
