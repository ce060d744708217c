/*
 * Builds each scene's objects in code and fills their serialized fields by reflection. Splash
 * makes one object holding the persistent controllers and their audio clips. MainMenu makes one
 * panel per menu value, the buttons that switch between them, and the level buttons. Level lays
 * out the ship, black hole, obstacles, pickups and pause and buy menus, with positions that shift
 * with the level number. Set finds fields by exact name, so each name must match the component's
 * field. A wrong name makes GetField return null, and SetValue then throws.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code when it loads, as the engine would from its scene file, and sets the
/// serialized fields as the engine's loader does. Art, sounds and the intro movie are blank.
/// </summary>
public static class Scenes
{
    public static void Splash()
    {
        // Behaviours added during a build are woken in the order they were added, once the whole
        // scene exists; PurchaseController must stay ahead of SaveLoadController.
        GameObject controllers = new GameObject("Controllers");
        controllers.AddComponent<PurchaseController>();
        controllers.AddComponent<SaveLoadController>();
        controllers.AddComponent<GameController>();
        controllers.AddComponent<AudioSource>();
        controllers.AddComponent<AudioSource>();
        AudioController audio = controllers.AddComponent<AudioController>();
        // Each clip is stored in the AudioController field of the same name, so these strings must
        // equal those field names.
        foreach (string clip in new[] { "click", "hit", "explosion", "fuel", "star", "thrust", "blackHole", "mainMenuMusic" })
        {
            Set(audio, clip, new AudioClip { name = clip });
        }
        Set(audio, "levelMusic", new[] { new AudioClip { name = "level music 1" }, new AudioClip { name = "level music 2" }, new AudioClip { name = "level music 3" } });
        controllers.AddComponent<AdsController>();
        controllers.AddComponent<MusicFadeController>();
    }

    public static void MainMenu()
    {
        GameObject canvas = Make("Canvas", 0f, 0f);
        MenuController menu = canvas.AddComponent<MenuController>();
        // Enum.GetValues returns values sorted, and ShowPanel indexes panels by (int)menu, so this
        // lines up only while the enum's values run 0, 1, 2 and so on.
        GameObject[] panels = Enum.GetValues<GameController.Menu>().Select(m => Make(m + " Panel", 0f, 0f, canvas)).ToArray();
        Set(menu, "panels", panels);
        foreach (GameController.Menu m in Enum.GetValues<GameController.Menu>())
        {
            GameObject panel = panels[(int)m];
            panel.AddComponent<Text>().text = m.ToString().Replace('_', ' ');
            // The main panel gets neither an opening button nor Back.
            if (m == GameController.Menu.Main) continue;
            // The opening buttons go on panels[0], the panel of the lowest enum value; the Levels
            // panel's button is labelled "Play".
            MakeButton(m == GameController.Menu.Levels ? "Play" : m.ToString().Replace('_', ' '), panels[0], () => menu.ShowPanel(m));
            MakeButton("Back", panel, () => menu.ShowPanel(GameController.Menu.Main));
        }
        for (int i = 0; i < 10; i++)
        {
            // The copy gives each button its own index; "Level 3" calls StartLevel(2), which is
            // zero-based.
            int index = i;
            MakeButton("Level " + (i + 1), panels[(int)GameController.Menu.Levels], () => menu.StartLevel(index));
        }
        GameObject credits = panels[(int)GameController.Menu.Credits];
        // The text's rectangle is 2000 high about its position, so it has scrolled past once its
        // position is above 1000.
        GameObject text = new GameObject("Credits Text");
        RectTransform textArea = text.AddComponent<RectTransform>();
        textArea.rect = new Rect(-300f, -1000f, 600f, 2000f);
        // The text's top edge starts at -1100 + 1000 = -100.
        textArea.position = new Vector3(0f, -1100f);
        textArea.parent = credits.transform;
        text.AddComponent<Text>();
        CreditsController scroller = credits.AddComponent<CreditsController>();
        scroller.speed = 200f;
        Set(scroller, "text", text);
        // All panels start hidden; MenuController's Start then shows the one stored in
        // GameController's MenuStatus.
        foreach (GameObject panel in panels) panel.SetActive(false);
    }

    /// <summary>
    /// A level: the ship on the left, the black hole on the right, a star and fuel on the way and
    /// two turning obstacles off it; each level moves them a little.
    /// </summary>
    public static void Level(int number)
    {
        // The hole's height cycles with the level: level 1 gives 0, level 2 gives 3, level 3 gives
        // -3, and level 4 gives 0 again.
        float holeY = (number % 3 - 1) * 3f;
        // The MainCamera tag is what Camera.main finds, for the touch point and for ScreenSpace.
        GameObject camera = Make("Main Camera", 0f, 0f, null, "MainCamera");
        // The camera sits at z = -10, so objects at z = 0 lie 10 units in front of it.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>().orthographicSize = 10f;
        GameObject radar = Make("Radar", -12f, 0f);
        CameraController follow = camera.AddComponent<CameraController>();
        follow.zoomSize = 7f;
        Set(follow, "radar", radar);
        Set(follow, "radarAnim", radar.AddComponent<Animator>());

        GameObject player = Make("Player", -12f, 0f, null, "Player");
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        // Each physics step divides velocity by 1 + dt × drag, which is about 1.0083 at 1/60
        // second.
        body.drag = 0.5f;
        TouchPlayerController ship = player.AddComponent<TouchPlayerController>();
        player.AddComponent<AudioSource>();
        Set(ship, "body", body);
        Set(ship, "collider", player.AddComponent<PolygonCollider2D>());
        Set(ship, "anim", player.AddComponent<Animator>());
        Set(ship, "mainJet", player.AddComponent<ParticleSystem>());
        Set(ship, "maxVelocity", 4f);
        ship.maxFuel = 10f;
        ship.fuelLossRate = 1f;

        GameObject hole = Make("Black Hole", 12f, holeY, null, "Finish");
        hole.AddComponent<Renderer>();
        Collider2D holeArea = hole.AddComponent<Collider2D>();
        holeArea.isTrigger = true;
        // Colliders touch when their centres are closer than the sum of their radii.
        holeArea.radius = 1.5f;
        GameObject arrow = Make("Arrow", 0f, 0f);
        arrow.AddComponent<SpriteRenderer>();
        arrow.AddComponent<Arrow>();

        for (int i = 0; i < 2; i++)
        {
            // Obstacle 1 sits at (-1, 5) on odd levels and (-1, 6) on even ones; obstacle 2 sits
            // at y = number % 3 - 6, which is -5 on level 1 and -6 on level 3.
            GameObject obstacle = Make("Obstacle " + (i + 1), i == 0 ? -1f : 6f, i == 0 ? 6f - number % 2 : number % 3 - 6f, null, "Obstacles");
            obstacle.AddComponent<Collider2D>().radius = 1.5f;
            Rotator rotator = obstacle.AddComponent<Rotator>();
            // (number + i) % 3 differs for i = 0 and i = 1, so the two obstacles never share a
            // direction in a level.
            rotator.direction = (Rotator.Direction)((number + i) % 3);
            rotator.speed = 45f;
            rotator.angle = 45f;
        }
        // Star 1 and Fuel 1 lie on the straight line from the ship at (-12, 0) to the hole at (12,
        // holeY): y = holeY × (x + 12) / 24. On level 2 that puts the star at y 0.875 and the fuel
        // at y 2.
        PickUp("Star 1", "Star", -5f, holeY * 7f / 24f);
        // Star 2 is off that line, at y -6 on odd levels and -7 on even ones.
        PickUp("Star 2", "Star", -2f, number % 2 - 7f);
        PickUp("Fuel 1", "Fuel", 4f, holeY * 16f / 24f);

        GameObject canvas = Make("Canvas", 0f, 0f);
        GameplayMenuController menu = canvas.AddComponent<GameplayMenuController>();
        Animator canvasAnim = canvas.AddComponent<Animator>();
        GameObject menuPanel = Make("Menu Panel", 0f, 0f, canvas);
        GameObject buyPanel = Make("Buy Panel", 0f, 0f, canvas);
        // Playing these animator clips shows or hides the buy panel.
        canvasAnim.clips["Open Buy"] = () => buyPanel.SetActive(true);
        canvasAnim.clips["Close Buy"] = () => buyPanel.SetActive(false);
        Button pause = MakeButton("Pause Button", canvas, menu.OpenPauseMenu);
        // Keeps the pause button near the top-right corner of the view while the camera moves.
        pause.gameObject.AddComponent<ScreenSpace>().viewport = new Vector3(0.95f, 0.92f);
        Set(menu, "pauseButton", pause);
        Set(menu, "resumeButton", MakeButton("Resume", menuPanel, menu.Resume));
        // Next Level, Buy and Buy With Stars get no listener here.
        Set(menu, "nextLevelButton", MakeButton("Next Level", menuPanel, null));
        Set(menu, "restartButton", MakeButton("Restart", menuPanel, menu.Restart));
        Set(menu, "quitButton", MakeButton("Quit", menuPanel, menu.Quit));
        Set(menu, "buyButton", MakeButton("Buy", buyPanel, null));
        Set(menu, "buyStarsButton", MakeButton("Buy With Stars", buyPanel, null));
        MakeButton("Buy All", buyPanel, menu.BuyAll);
        MakeButton("Close Buy", buyPanel, menu.CloseBuyPanel);
        Set(menu, "titleText", Make("Title", 0f, 0f, menuPanel).AddComponent<Text>());
        Set(menu, "timeText", Make("Time", 0f, 0f, menuPanel).AddComponent<Text>());
        Set(menu, "recordText", Make("Record", 0f, 0f, menuPanel).AddComponent<Text>());
        Set(menu, "menuPanel", menuPanel);
        Set(menu, "buyPanel", buyPanel);
        Set(menu, "canvasAnim", canvasAnim);
        // Both panels start hidden until the menu opens them.
        menuPanel.SetActive(false);
        buyPanel.SetActive(false);

        GameObject hud = Make("HUD", 0f, 0f, canvas);
        LevelUIController levelUI = hud.AddComponent<LevelUIController>();
        Set(levelUI, "starsText", Make("Stars", 0f, 0f, hud).AddComponent<Text>());
        Set(levelUI, "shipAnim", Make("Ship Icon", 0f, 0f, hud).AddComponent<Animator>());

        if (number == 1)
        {
            // The info panel's touch area covers the middle of the screen: 640 by 360 pixels from
            // its lower left corner at a quarter of the screen.
            GameObject info = new GameObject("Info");
            RectTransform area = info.AddComponent<RectTransform>();
            area.rect = new Rect(0f, 0f, 640f, 360f);
            // A z of 10 is the distance from the camera at z = -10, so the corner lands on the z =
            // 0 plane.
            area.position = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.25f, 0.25f, 10f));
            area.parent = canvas.transform;
            Set(info.AddComponent<InfoImageController>(), "touchAreaPanel", area);
        }
    }

    /// <summary>
    /// The tag decides what kind of pickup it is; the collider is a trigger, so contact sends
    /// OnTriggerEnter2D once per touch.
    /// </summary>
    private static void PickUp(string name, string tag, float x, float y)
    {
        GameObject item = Make(name, x, y, null, tag);
        Collider2D area = item.AddComponent<Collider2D>();
        area.isTrigger = true;
        Set(item.AddComponent<PickUps>(), "collider", area);
    }

    private static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        // With no parent given, the object is a root, and scene loads judge keeping by the root.
        go.transform.parent = parent?.transform;
        // A null tag keeps the object's default tag.
        go.tag = tag ?? go.tag;
        return go;
    }

    private static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Make(name, 0f, 0f, parent).AddComponent<Button>();
        // A null action leaves the button with no listener.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}

/// <summary>
/// What a screen-space canvas does for an element: it keeps it at the same point of the screen
/// while the camera moves.
/// </summary>
public class ScreenSpace : MonoBehaviour
{
    public Vector3 viewport;

    private void Update()
    {
        // Moves the element every frame, so a Main Camera must exist; only level scenes have one.
        transform.position = Camera.main.ViewportToWorldPoint(viewport);
    }
}
