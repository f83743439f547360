/*
 * Resets the time scale to normal and loads the splash scene on request.
 */
using UnityEngine;

public class LogoScene : MonoBehaviour {


    private void Awake()
    {
        Time.timeScale = 1f;
    }
    public void ShowSplash()
    {

        SceneManager.Instance.Load( SceneDefined.Index.Splash);
    }
}
