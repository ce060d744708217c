using UnityEngine;

/// <summary>
/// The main menu: one panel per GameController.Menu value, and the level-select buttons.
/// </summary>
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// In the order of GameController.Menu.
    /// </summary>
    [SerializeField]
    private GameObject[] panels;

    private void Start()
    {
        ShowPanel(GameController.instance.MenuStatus);
    }

    public void ShowPanel(GameController.Menu menu)
    {
        GameController.instance.MenuStatus = menu;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == (int)menu);
        }
    }

    public void CreditsBackButton()
    {
        ShowPanel(GameController.Menu.Main);
    }

    /// <summary>
    /// Starts a level that is unlocked and that may be opened under the rule that LevelEnded
    /// applies to the next level: bought with stars or with money, or ads off.
    /// </summary>
    public void StartLevel(int index)
    {
        SaveLoadController save = SaveLoadController.instance;
        if (save.levelsState[index] && (save.levelsBoughtByStars[index] || save.levelsBoughtByMoney[index] || !save.isAdsAllowed))
        {
            AudioController.instance.PlayClickSound();
            MusicFadeController.instance.FadeToLevel(MyConstants.LEVEL_NAME_PREFIX + (index + 1));
        }
    }
}
