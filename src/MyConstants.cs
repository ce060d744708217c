/// <summary>
/// Scene names, store product ids and the save file's name. The build list holds the splash at 0,
/// the main menu at 1 and the ten levels at 2 to 11.
/// </summary>
public static class MyConstants
{
    public const string SPLASHSCREEN_LEVEL_NAME = "Splash";
    public const string MAINMENU_LEVEL_NAME = "Main Menu";
    /// <summary>
    /// A level scene's name is this prefix and its 1-based number, which starts at character 10.
    /// </summary>
    public const string LEVEL_NAME_PREFIX = "Level 02a ";

    /// <summary>
    /// Store products of the paid levels: level index i is LEVEL_IDS[i - 3].
    /// </summary>
    public static readonly string[] LEVEL_IDS = { "level_4", "level_5", "level_6", "level_7", "level_8", "level_9", "level_10" };
    public const string ALL_LEVELS_ID = "all_levels";

    /// <summary>
    /// Appended to Application.persistentDataPath as it is.
    /// </summary>
    public const string SAVE_FILENAME = "/gamedata.dat";
}
