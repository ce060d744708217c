/*
 * Keeps one persistent object that counts the stars collected in the current scene, holds a Menu
 * status value and settles how each level ends. Victory saves the best time and the stars, then
 * unlocks the next level and shows the completion panel after 1.5 s. On the last level it shows
 * the finish panel instead, and after a touch it goes to the main menu. Defeat is a coroutine that
 * callers must start; it shows an ad when allowed and then the failure panel. Two events report
 * each gained star and each loss with stars.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour
{
    public static GameController instance;

    public delegate void OnGainStarEvent();
    public event OnGainStarEvent OnGainStar;

    public delegate void OnLostEvent();
    public event OnLostEvent OnLost;

    public enum Menu
    {
        Main,
        Levels,
        Buy,
        Time_List,
        Options,
        Credits
    }

    private RuntimePlatform platform;

    [SerializeField]
    private Menu menuStatus;

    private int starsCollected;

    public float delay;

    private void Awake()
    {
        MakeSingleton();
        // The screen is kept awake for as long as the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        platform = Application.platform;
        menuStatus = Menu.Main;
    }

    private void Start()
    {
        if (LevelManager.GetCurrentSceneName() == MyConstants.SPLASHSCREEN_LEVEL_NAME)
        {
            // On the splash scene the intro movie plays first, and then the next scene is loaded
            // through the music fade.
            Handheld.PlayFullScreenMovie("Intro.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
            MusicFadeController.instance.FadeToNextLevel();
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        // Every scene load clears the star count and restores timeScale, because the pause and
        // failure menus leave it at 0.
        starsCollected = 0;
        Time.timeScale = 1f;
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

    public void Victory()
    {
        bool isNewRecord = false;
        // A saved time of 0 means no record yet, so the first win always sets one; later wins only
        // set one when faster.
        if (SaveLoadController.instance.levelsTime[GetLevelIndex()] == 0 || SaveLoadController.instance.levelsTime[GetLevelIndex()] > Time.timeSinceLevelLoad)
        {
            SaveLoadController.instance.levelsTime[GetLevelIndex()] = Time.timeSinceLevelLoad;
            isNewRecord = true;
        }

        // Stars collected in the level are added to the total only on victory.
        SaveLoadController.instance.stars += starsCollected;

        // Index 9, the tenth level, ends the game and sets lastLevelPlayed to -1. Otherwise
        // lastLevelPlayed becomes the index + 2 and the next entry of levelsState is set.
        // Finishing index 4 stores 6 and unlocks levelsState[5].
        if (GetLevelIndex() >= 9)
        {
            SaveLoadController.instance.lastLevelPlayed = -1;
            SaveLoadController.instance.Save();
            StartCoroutine(FinishGame(isNewRecord));
        }
        else
        {
            SaveLoadController.instance.lastLevelPlayed = GetLevelIndex() + 2;
            SaveLoadController.instance.levelsState[GetLevelIndex() + 1] = true;
            SaveLoadController.instance.Save();
            StartCoroutine(ShowMenuPanel(isNewRecord));
        }
    }

    private IEnumerator ShowMenuPanel(bool isNewRecord)
    {
        yield return new WaitForSeconds(1.5f);
        GameplayMenuController.instance.LevelEnded(isNewRecord, SaveLoadController.instance.levelsTime[GetLevelIndex()]);
    }

    private IEnumerator FinishGame(bool isNewRecord)
    {
        yield return new WaitForSeconds(1.5f);
        GameplayMenuController.instance.GameFinished(isNewRecord, SaveLoadController.instance.levelsTime[GetLevelIndex()]);
        // Only a touch continues here, not a mouse click. The status goes on the persistent
        // object, so it is still set in the main menu scene.
        yield return new WaitUntil(() => Input.touchCount > 0);
        instance.MenuStatus = Menu.Credits;
        MusicFadeController.instance.FadeToLevel(MyConstants.MAINMENU_LEVEL_NAME);
    }

    public IEnumerator Defeat(bool isCrashed)
    {
        // The loss event is raised only when stars were collected in this attempt.
        if (starsCollected > 0)
        {
            OnLost.Invoke();
        }
        yield return new WaitForSeconds(1.5f);
        if (SaveLoadController.instance.isAdsAllowed)
        {
            // ShowVideo only starts a load when no video is ready, so the failure panel can appear
            // without an ad.
            AdsController.instance.ShowVideo();
        }
        GameplayMenuController.instance.LevelFailed(isCrashed);
    }

    private int GetLevelIndex()
    {
        if (LevelManager.GetCurrentSceneName().Contains("02a"))
        {
            // Only scene names containing "02a" count as levels. The text from character 10 onward
            // is the level number, so "07" there gives index 6. Any other scene gives -1.
            return int.Parse(LevelManager.GetCurrentSceneName().Substring(10)) - 1;
        }
        return -1;
    }

    public Menu MenuStatus
    {
        get
        {
            return menuStatus;
        }
        set
        {
            menuStatus = value;
        }
    }

    public int StarsCollected
    {
        get
        {
            return starsCollected;
        }
    }

    public void GainStar()
    {
        starsCollected++;
        OnGainStar.Invoke();
    }
}
