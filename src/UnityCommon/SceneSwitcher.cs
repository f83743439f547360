/*
 * Draws one IMGUI button for each scene in build settings, stacked upward from the bottom-left
 * corner of the screen, and loads that scene by build index when clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityCommon
{
    public class SceneSwitcher : MonoBehaviour
    {
        private const int BUTTON_HEIGHT = 50;
        private const int BUTTON_WIDTH = 150;

        private void OnGUI()
        {
            for (var i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
            {
                // Index 0 sits at Screen.height - 50, index 1 at Screen.height - 100, and so on up
                // the screen.
                var buttonVerticalPosition = Screen.height - (BUTTON_HEIGHT + BUTTON_HEIGHT * i);
                var scenePath = StringUtils.GetBefore(StringUtils.GetAfter(SceneUtility.GetScenePathByBuildIndex(i), "/"), ".");
                if (GUI.Button(new Rect(0, buttonVerticalPosition, BUTTON_WIDTH, BUTTON_HEIGHT), scenePath))
                {
                    SceneManager.LoadScene(i);
                }
            }
        }
    }
}
