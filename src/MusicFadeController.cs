using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent singleton that fades the music out, loads a scene and fades the new scene's music in.
/// </summary>
public class MusicFadeController : MonoBehaviour
{
    public static MusicFadeController instance;

    private void Awake()
    {
        MakeSingleton();
    }

    private void MakeSingleton()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void FadeToNextLevel()
    {
        StartFade(LevelManager.LoadNextLevel);
    }

    public void FadeToLevel(string name)
    {
        StartFade(() => LevelManager.LoadLevel(name));
    }

    private void StartFade(System.Func<AsyncOperation> load)
    {
        // A new fade replaces one still running, whose fade-in would hold the volume up.
        StopAllCoroutines();
        StartCoroutine(Fade(load));
    }

    private IEnumerator Fade(System.Func<AsyncOperation> load)
    {
        // Waits a frame, so that every controller of the splash has run its Start.
        yield return null;
        // The panels that call this set timeScale to 0, and the fade runs on scaled time, so time
        // runs again; the level being left no longer steers.
        if (LevelUIController.instance != null)
        {
            LevelUIController.instance.IsGameplayEnabled = false;
        }
        Time.timeScale = 1;
        yield return StartCoroutine(AudioController.instance.FadeMusicOut());
        yield return load();
        if (LevelManager.GetCurrentSceneName() == MyConstants.MAINMENU_LEVEL_NAME)
        {
            AudioController.instance.PlayMenuMusic();
        }
        else
        {
            AudioController.instance.PlayRandomLevelMusic();
        }
        yield return StartCoroutine(AudioController.instance.FadeMusicIn());
    }
}
