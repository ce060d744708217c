/*
 * Drives the in-level menu panel, which serves as the pause screen, the level-complete and
 * game-finished result, and the failure screen. It fills the panel's texts and chooses which
 * buttons show. GameController calls LevelEnded, GameFinished and LevelFailed when a level ends,
 * and the UI buttons call the other public methods. Leaving the level plays the canvas fade, waits
 * one real second and then asks MusicFadeController to load the next scene, the current scene or
 * the main menu. The next-level button either loads the level or opens the buy panel, depending on
 * what the player owns.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameplayMenuController : MonoBehaviour
{
    public static GameplayMenuController instance;

    [SerializeField]
    private Button pauseButton;
    [SerializeField]
    private Button resumeButton;
    [SerializeField]
    private Button nextLevelButton;
    [SerializeField]
    private Button restartButton;
    [SerializeField]
    private Button quitButton;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private Button buyStarsButton;
    [SerializeField]
    private Button FB;
    [SerializeField]
    private Button twitter;

    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text recordText;
    [SerializeField]
    private Text timeText;

    [SerializeField]
    private GameObject menuPanel;
    [SerializeField]
    private GameObject buyPanel;

    [SerializeField]
    private Animator canvasAnim;

    private Rect pauseButtonArea;

    private void OnGUI()
    {
        Vector2 buttonPos = Camera.main.WorldToScreenPoint(pauseButton.transform.position);
        // The area starts at the button's screen position and stretches a full screen width and
        // height from there, so it covers everything to the right of and above that point.
        // CameraController checks this area to ignore presses on the pause button.
        pauseButtonArea = new Rect(buttonPos.x, buttonPos.y, Screen.width, Screen.height);
    }

    private void Start()
    {
        // Each gameplay scene has its own controller. A destroyed one from an earlier scene
        // compares equal to null under Unity's equality, so the new controller takes over.
        if (instance == null)
        {
            instance = this;
        }

        pauseButton = GameObject.Find("Pause Button").GetComponent<Button>();
        canvasAnim.Play("Fade out");
    }

    private void Update()
    {
        // Escape, which Android's back button also sends, has three uses in order. It opens the
        // pause menu when no menu is shown and pausing is allowed. Otherwise it closes the buy
        // panel if that panel is open, or else resumes from pause.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!menuPanel.activeInHierarchy && pauseButton.interactable)
            {
                OpenPauseMenu();
            }
            else if (buyPanel.activeInHierarchy)
            {
                CloseBuyPanel();
            }
            else if (resumeButton.gameObject.activeInHierarchy)
            {
                Resume();
            }
        }
    }

    public bool IsMouseOnPauseButton()
    {
        // The first touch takes priority over the mouse position.
        Vector2 pointerPos = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
        return pauseButtonArea.Contains(pointerPos);
    }

    public void OpenPauseMenu()
    {
        AudioController.instance.PlayClickSound();
        titleText.text = "Paused";
        timeText.text = string.Empty;
        recordText.text = string.Empty;
        resumeButton.gameObject.SetActive(true);
        nextLevelButton.gameObject.SetActive(false);
        menuPanel.SetActive(true);
        // A timeScale of 0 halts gameplay, and Resume sets it back to 1.
        Time.timeScale = 0;
    }

    public void LevelEnded(bool isNewRecord, float prevRecord)
    {
        // Once the level is completed, pausing is disabled, so Escape can't reopen the pause
        // layout over the result.
        pauseButton.interactable = false;
        resumeButton.gameObject.SetActive(false);
        titleText.text = "Level completed!";
        timeText.text = "Time spent: " + FloatToTime(Time.timeSinceLevelLoad);

        if (isNewRecord)
        {
            recordText.text = "New record!";
        }
        else
        {
            recordText.text = "Record: " + FloatToTime(prevRecord);
        }

        // This uses the same parse as GameController's level index but without the -1. The current
        // level number is the zero-based index of the next level, so after level 3 the arrays are
        // checked at 3, which is the fourth level. A number below 10 means a next level exists.
        int nextLevelID = int.Parse(LevelManager.GetCurrentSceneName().Substring(10));
        if (nextLevelID < 10)
        {
            nextLevelButton.gameObject.SetActive(true);
            // Old listeners are removed first, so calling this again doesn't leave the button
            // doing two things.
            nextLevelButton.onClick.RemoveAllListeners();
            if (SaveLoadController.instance.levelsBoughtByStars[nextLevelID] || SaveLoadController.instance.levelsBoughtByMoney[nextLevelID] || !SaveLoadController.instance.isAdsAllowed)
            {
                nextLevelButton.onClick.AddListener(() => LoadNextLevel());
            }
            else
            {
                nextLevelButton.onClick.AddListener(() => OpenBuyPanel(nextLevelID));
            }
        }

        menuPanel.SetActive(true);
    }

    public void LoadNextLevel()
    {
        AudioController.instance.PlayClickSound();
        StartCoroutine(loadNextLevelCoroutine());
    }

    private IEnumerator loadNextLevelCoroutine()
    {
        canvasAnim.Play("Fade in");
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + 1f)
        {
            yield return null;
        }
        MusicFadeController.instance.FadeToNextLevel();
    }

    public void OpenBuyPanel(int id)
    {
        AudioController.instance.PlayClickSound();
        canvasAnim.Play("Open Buy");

        buyButton.onClick.RemoveAllListeners();
        buyButton.onClick.AddListener(() => BuyNextLevel(id));

        // With fewer than 500 stars the star-purchase button is disabled; otherwise it is wired to
        // this level id.
        if (SaveLoadController.instance.stars < 500)
        {
            buyStarsButton.interactable = false;
        }
        else
        {
            buyStarsButton.onClick.RemoveAllListeners();
            buyStarsButton.onClick.AddListener(() => BuyWithStars(id));
        }
    }

    public void CloseBuyPanel()
    {
        AudioController.instance.PlayClickSound();
        canvasAnim.Play("Close Buy");
    }

    public void BuyNextLevel(int id)
    {
        AudioController.instance.PlayClickSound();
        ShopController.Buy(id);
    }

    public void BuyWithStars(int id)
    {
        AudioController.instance.PlayClickSound();
        if (ShopController.BuyWithStars(id))
        {
            LevelUIController.instance.UpdateStarsTextAfterBuy();
            BuySuccess();
        }
    }

    public void BuyAll()
    {
        AudioController.instance.PlayClickSound();
        ShopController.BuyAll();
    }

    public void BuySuccess()
    {
        nextLevelButton.onClick.RemoveAllListeners();
        nextLevelButton.onClick.AddListener(() => LoadNextLevel());
        CloseBuyPanel();
    }

    public void GameFinished(bool isNewRecord, float prevRecord)
    {
        // Every button is hidden, and GameController then waits for a touch before leaving for the
        // main menu.
        resumeButton.gameObject.SetActive(false);
        nextLevelButton.gameObject.SetActive(false);
        restartButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);
        titleText.text = "Game completed!";
        timeText.text = "Time spent: " + FloatToTime(Time.timeSinceLevelLoad);

        if (isNewRecord)
        {
            recordText.text = "New record!";
        }
        else
        {
            recordText.text = "Record: " + FloatToTime(prevRecord);
        }

        menuPanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void LevelFailed(bool isCrashed)
    {
        if (isCrashed)
        {
            titleText.text = "You have crashed!";
        }
        else
        {
            titleText.text = "You run out of fuel!";
        }
        timeText.text = string.Empty;
        recordText.text = string.Empty;
        nextLevelButton.gameObject.SetActive(false);
        resumeButton.gameObject.SetActive(false);
        menuPanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void Restart()
    {
        AudioController.instance.PlayClickSound();
        StartCoroutine(ReloadLevel());
    }

    private IEnumerator ReloadLevel()
    {
        canvasAnim.Play("Fade in");
        // The wait counts real time because this can run while timeScale is 0 after pausing or
        // failing, and that would stall WaitForSeconds.
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + 1f)
        {
            yield return null;
        }
        // The active scene is reloaded by its name.
        MusicFadeController.instance.FadeToLevel(LevelManager.GetCurrentSceneName());
    }

    public void Resume()
    {
        AudioController.instance.PlayClickSound();
        menuPanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void Quit()
    {
        AudioController.instance.PlayClickSound();
        StartCoroutine(LoadLevelSelect());
    }

    private IEnumerator LoadLevelSelect()
    {
        // The status goes on the persistent GameController, so it is still set when the main menu
        // scene loads.
        GameController.instance.MenuStatus = GameController.Menu.Levels;
        canvasAnim.Play("Fade in");
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + 1f)
        {
            yield return null;
        }
        MusicFadeController.instance.FadeToLevel(MyConstants.MAINMENU_LEVEL_NAME);
    }

    private string FloatToTime(float time)
    {
        // Seconds are truncated to whole numbers, and minutes are neither capped nor padded. 125.7
        // gives "2:05" and 3725 gives "62:05".
        return string.Format("{0}:{1:00}", (int)time / 60, (int)time % 60);
    }
}
