/*
 * Sets up the game's scenes and then drives it from text commands, one per line of standard input.
 * Boot clears all engine state and points saves at the chosen folder. It then registers the scenes
 * in build order, so the splash is index 0, the main menu is 1 and levels 1 to 10 are 2 to 11, and
 * loads index 0. Main picks the save folder and feeds each input line to Do. Do parses the
 * command, changes input or presses a button, and runs frames of 1/60 second so the game reacts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: registers the twelve scenes in build order, loads the splash and runs
/// frames at 60 a second on the player's input, one command a line.
/// </summary>
public static class Host
{
    public const float FrameSeconds = 1f / 60f;

    public static void Boot(string saveFolder)
    {
        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        // Each rewarded ad's approval event carries this amount, and loads succeed.
        AppLovin.rewardAmount = "10";
        AppLovin.loadsFail = false;
        SceneManager.AddToBuild(MyConstants.SPLASHSCREEN_LEVEL_NAME, Scenes.Splash);
        SceneManager.AddToBuild(MyConstants.MAINMENU_LEVEL_NAME, Scenes.MainMenu);
        for (int number = 1; number <= 10; number++)
        {
            // The for loop shares one variable across iterations, so without this copy every
            // lambda would see 11 once the loop ends.
            int level = number;
            SceneManager.AddToBuild(MyConstants.LEVEL_NAME_PREFIX + level, () => Scenes.Level(level));
        }
        SceneManager.LoadSceneAsync(0);
    }

    /// <summary>
    /// Runs one command: "frames N", "touch NAME N", "click NAME", "escape" or "show". Returns
    /// what it shows, or an empty string.
    /// </summary>
    public static string Do(string line)
    {
        // Removing empty entries lets repeated spaces pass, and a blank line yields no words,
        // which reaches the null case.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The name is every word after the command, rejoined with single spaces, so "click Level
        // 3" looks for "Level 3".
        string name = string.Join(" ", words.Skip(1));
        switch (words.FirstOrDefault())
        {
            case null:
                return string.Empty;
            case "frames":
                // "frames 60" runs one second of game time.
                Engine.Run(int.Parse(words[1]), FrameSeconds);
                return string.Empty;
            case "touch":
                // The last word is the count and the words before it are the name, so "touch Black
                // Hole 30" holds a touch on "Black Hole" for 30 frames.
                name = string.Join(" ", words.Skip(1).SkipLast(1));
                for (int i = 0; i < int.Parse(words.Last()); i++)
                {
                    // The target is looked up again each frame because the previous frame may have
                    // destroyed it or moved it.
                    GameObject target = GameObject.Find(name);
                    if (target == null) return "nothing named " + name + " is on the screen";
                    // The touch is added before the frame and cleared after it, so it is seen for
                    // exactly the frames counted and is gone afterwards.
                    Input.touches.Add(ScreenPoint(target));
                    Engine.Run(1, FrameSeconds);
                    Input.touches.Clear();
                }
                return string.Empty;
            case "click":
                Button button = GameObject.Find(name)?.GetComponent<Button>();
                if (button == null) return "no button " + name + " is on the screen";
                // A button that is not interactable is not pressed, but one frame still runs.
                if (button.interactable) button.onClick.Invoke();
                Engine.Run(1, FrameSeconds);
                return string.Empty;
            case "escape":
                // The frame loop clears keys-down at the end of each frame, so only this one frame
                // sees the press.
                Input.keysDown.Add(KeyCode.Escape);
                Engine.Run(1, FrameSeconds);
                return string.Empty;
            case "show":
                // Lists the active scene's name, then one "object: text" line for each Text found
                // whose text is not empty.
                return "scene: " + SceneManager.GetActiveScene().name + string.Concat(UnityEngine.Object.FindObjectsOfType<Text>()
                    .Where(t => t.text.Length > 0).Select(t => "\n" + t.gameObject.name + ": " + t.text));
            default:
                return "unknown command: " + line;
        }
    }

    /// <summary>
    /// Where the object shows on the screen, kept on the screen; the middle without a camera.
    /// </summary>
    private static Vector2 ScreenPoint(GameObject target)
    {
        Camera cam = Camera.main;
        // Without a camera, as in the menu scenes, the touch lands at the screen's centre.
        if (cam == null) return new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector3 p = cam.WorldToScreenPoint(target.transform.position);
        // Off-screen targets are pulled to the nearest edge pixel: on a 1920-wide screen, x = 2500
        // becomes 1919.
        return new Vector2(Mathf.Clamp(p.x, 0f, Screen.width - 1f), Mathf.Clamp(p.y, 0f, Screen.height - 1f));
    }

    public static void Main(string[] args)
    {
        // The flag counts only as exactly two arguments; otherwise the environment variable is
        // used, then a folder under local application data.
        string folder = args.Length == 2 && args[0] == "--save-folder" ? args[1]
            : Environment.GetEnvironmentVariable("GAME_SAVE_FOLDER")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "black-hole-flight");
        Directory.CreateDirectory(folder);
        Boot(folder);
        string line;
        // End of input ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            string shown = Do(line);
            if (shown.Length > 0) Console.WriteLine(shown);
        }
    }
}
