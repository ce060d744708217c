/*
 * Static helpers around SceneManager that start asynchronous scene loads by name or by build
 * order. They also report the active scene's name and the number of scenes in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class LevelManager
{
    public static AsyncOperation LoadLevel(string level)
    {
        return SceneManager.LoadSceneAsync(level);
    }

    public static AsyncOperation LoadNextLevel()
    {
        int nextIndex = SceneManager.GetActiveScene().buildIndex + 1;
        // When the active scene is the last one in build order, the main menu is loaded instead.
        if (nextIndex < SceneManager.sceneCountInBuildSettings)
        {
            return SceneManager.LoadSceneAsync(nextIndex);
        }
        return SceneManager.LoadSceneAsync(MyConstants.MAINMENU_LEVEL_NAME);
    }

    public static string GetCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public static int GetSceneCount()
    {
        return SceneManager.sceneCountInBuildSettings;
    }
}
