/*
 * The game's scene loader: Load opens a scene of SceneDefined by its build index. Being global,
 * this class hides UnityEngine.SceneManagement.SceneManager from files that import that
 * namespace, so it also forwards the engine members those files use.
 */
public class SceneManager
{
    public static SceneManager Instance { get; } = new SceneManager();

    public static int sceneCountInBuildSettings
    {
        get { return UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings; }
    }

    public static void LoadScene(int sceneBuildIndex)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneBuildIndex);
    }

    public void Load(SceneDefined.Index scene)
    {
        LoadScene((int)scene);
    }
}
