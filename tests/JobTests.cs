/*
 * Each test boots the game in its own save folder through GameTest, then drives it with host
 * commands (frames, clicks, touches, escape) and checks the shown text, the scene objects and the
 * fields of SaveLoadController.instance. The scene, panel and object names and the default save
 * values are all pinned by string and value asserts, so renaming any of them or changing a default
 * breaks these tests. Reboot reloads the save from the same folder, which is how the tests check
 * that a value was written to disk rather than only held in memory.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// The music is the first AudioSource on the Controllers object;
    /// ObstacleWarnsThenCrashesAndAnEmptyTankFails takes the second one as the sound-effects
    /// source.
    /// </summary>
    private static AudioSource Music { get { return Get<AudioController>("Controllers").GetComponents<AudioSource>()[0]; } }

    [Fact]
    public void StartCreatesControllersSavesDefaultsFadesAndOpensTheMenu()
    {
        Do("frames 40");
        GameObject controllers = GameObject.Find("Controllers");
        Assert.NotNull(controllers.GetComponent<PurchaseController>());
        Assert.Same(controllers.GetComponent<MusicFadeController>(), MusicFadeController.instance);
        Assert.Equal("Intro.mp4", Handheld.movie);
        Assert.InRange(Music.volume, 0.01f, 0.49f);
        Do("frames 160");
        Assert.Equal("scene: Main Menu\nMain Panel: Main", Do("show"));
        Assert.Equal(0.5f, Music.volume);
        Assert.True(File.Exists(Application.persistentDataPath + MyConstants.SAVE_FILENAME));
        Assert.False(Saved.isGameStartedFirstTime);
        Assert.Equal(new[] { true, false, false }, Saved.levelsState.Take(3));
        // These defaults matter elsewhere: level 4 (index 3) is the first level not owned by
        // stars, so finishing level 3 opens the Buy Panel.
        Assert.Equal(new[] { true, true, true, false }, Saved.levelsBoughtByStars.Take(4));
        Assert.Equal(10, Saved.levelsTime.Length);
        Assert.True(Saved.isAdsAllowed);
    }

    [Fact]
    public void LaterStartReadsTheSaveAndAnotherTypeCountsAsFirstStart()
    {
        Do("frames 200");
        Saved.stars = 42;
        Saved.Save();
        Reboot();
        Assert.Equal(42, Saved.stars);
        using (FileStream file = File.Create(Application.persistentDataPath + MyConstants.SAVE_FILENAME))
        {
            // The save file now holds a serializable object of a different type. After the reboot,
            // the stars reset to 0 and lastLevelPlayed resets to -1, so the game treats this as a
            // first start rather than adopting the object's 7.
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new Other());
        }
        Reboot();
        Assert.Equal(0, Saved.stars);
        Assert.Equal(-1, Saved.lastLevelPlayed);
    }

    [System.Serializable]
    private class Other
    {
        public int stars = 7;
    }

    [Fact]
    public void MenuOpensItsPanelAndStartsOnlyUnlockedOwnedLevels()
    {
        Do("frames 1");
        // MenuStatus is set before the menu loads, and it decides which panel the menu opens with.
        GameController.instance.MenuStatus = GameController.Menu.Time_List;
        Do("frames 200");
        Assert.Equal("scene: Main Menu\nTime_List Panel: Time List", Do("show"));
        // Level 2 is still locked by default, so clicking it keeps the menu. Level 4 is then
        // unlocked but not owned (levelsBoughtByStars[3] is false by default), so it also stays in
        // the menu.
        Do("click Back", "click Play", "click Level 2", "frames 200");
        Assert.Contains("scene: Main Menu", Do("show"));
        Saved.levelsState[3] = true;
        Do("click Level 4", "frames 200");
        Assert.Contains("scene: Main Menu", Do("show"));
        Do("click Level 1", "frames 200");
        Assert.Contains("scene: Level 02a 1", Do("show"));
    }

    [Fact]
    public void HeldTouchTurnsAndThrustsTheShipAndTheCameraFollows()
    {
        EnterLevel(1);
        TouchPlayerController ship = Get<TouchPlayerController>("Player");
        Camera cam = Camera.main;
        Do("touch Black Hole 120");
        // A z angle near 270, together with a positive x velocity, shows that the ship has turned
        // toward the black hole and is thrusting in +x.
        Assert.InRange(GameObject.Find("Player").transform.eulerAngles.z, 265f, 275f);
        Assert.True(Get<Rigidbody2D>("Player").velocity.x > 1f);
        Assert.True(Get<ParticleSystem>("Player").emission.enabled);
        Assert.InRange(ship.Fuel, 8f, 9.9f);
        Assert.True(cam.orthographicSize < 9f);
        Assert.Equal("FadeOut", Get<Animator>("Radar").state);
        Assert.False(Get<Renderer>("Black Hole").isVisible);
        Assert.Equal(1f, Get<SpriteRenderer>("Arrow").color.a);
        // While the hole is off screen, the radar stays faded out; once the ship is close enough
        // for the hole to be visible, the camera zooms back toward 10, the radar fades in, and the
        // arrow turns transparent.
        Do("frames 200");
        Assert.Equal("FadeOut", Get<Animator>("Radar").state);
        Do("frames 200");
        Assert.Equal("FadeIn", Get<Animator>("Radar").state);
        Assert.InRange(cam.orthographicSize, 9.5f, 10f);
        Assert.True(Get<Renderer>("Black Hole").isVisible);
        Assert.Equal(0f, Get<SpriteRenderer>("Arrow").color.a);
    }

    [Fact]
    public void PickUpsCountStarsRefuelAndShrinkAway()
    {
        EnterLevel(1);
        TouchPlayerController ship = Get<TouchPlayerController>("Player");
        Transform star = GameObject.Find("Star 1").transform;
        // Star 1's collider is switched off when the star is collected; the star shrinks over a
        // few frames and is then removed from the scene.
        TouchUntil("Black Hole", () => !Get<Collider2D>("Star 1").enabled);
        Assert.Contains("Stars: 1", Do("show"));
        Do("touch Black Hole 10");
        Assert.InRange(star.localScale.x, 0.01f, 0.99f);
        TouchUntil("Black Hole", () => !Get<Collider2D>("Fuel 1").enabled);
        Assert.InRange(ship.Fuel, 9.9f, 10f);
        Do("frames 60");
        Assert.Null(GameObject.Find("Star 1"));
    }

    [Fact]
    public void ObstacleWarnsThenCrashesAndAnEmptyTankFails()
    {
        EnterLevel(1);
        AudioSource sound = Get<AudioController>("Controllers").GetComponents<AudioSource>()[1];
        TouchPlayerController ship = Get<TouchPlayerController>("Player");
        // TouchUntil stops at the first "hit" sound, the warning, which does not yet count as a
        // hit; continuing into the obstacle then ends in a crash.
        TouchUntil("Obstacle 1", () => sound.oneShot != null && sound.oneShot.name == "hit");
        Assert.Equal(0, ship.Hits);
        Do("touch Obstacle 1 120");
        Assert.Equal("Crash", Get<Animator>("Player").state);
        Assert.Equal("explosion", sound.oneShot.name);
        Do("frames 100");
        Assert.Contains("Title: You have crashed!", Do("show"));
        Assert.Equal(10, Saved.stars);

        Do("click Restart", "frames 200");
        // The touch is held at the middle of the left edge of the 1280×720 screen for 700 frames,
        // long enough to empty the tank; the test then expects the out-of-fuel end with time
        // stopped.
        Hold(new Vector2(0f, 360f), 700);
        Do("frames 400");
        Assert.Contains("Title: You run out of fuel!", Do("show"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WinningSavesTheRecordStarsAndNextLevelThenOffersIt()
    {
        EnterLevel(1);
        FlyToHole();
        Assert.Contains("Title: Level completed!\nTime: Time spent: 0:", Do("show"));
        Assert.Contains("Record: New record!", Do("show"));
        // The record time, the unlocked level 2, lastLevelPlayed as 2 and the one star picked up
        // on the way must all survive a reboot, so they were saved on winning.
        float record = Saved.levelsTime[0];
        Reboot();
        Assert.Equal(record, Saved.levelsTime[0]);
        Assert.True(Saved.levelsState[1]);
        Assert.Equal(2, Saved.lastLevelPlayed);
        Assert.Equal(1, Saved.stars);

        EnterLevel(2);
        FlyToHole();
        // Finishing level 3 and asking for the next level opens the Buy Panel, because level 4 is
        // not owned. With one star, buying with stars is disabled.
        Do("click Next Level", "frames 200");
        Assert.Contains("scene: Level 02a 3", Do("show"));
        FlyToHole();
        Do("click Next Level");
        Assert.True(GameObject.Find("Buy Panel").activeSelf);
        Assert.False(Get<UnityEngine.UI.Button>("Buy With Stars").interactable);
    }

    [Fact]
    public void LastLevelCompletesTheGameAndATouchOpensTheCredits()
    {
        Do("frames 1");
        Saved.isAdsAllowed = false;
        EnterLevel(10);
        FlyToHole();
        Assert.Contains("Title: Game completed!", Do("show"));
        // After the last level, lastLevelPlayed resets to -1. The completed scene stays on screen
        // until Title is touched, and only then does the menu open the credits.
        Assert.Equal(-1, Saved.lastLevelPlayed);
        Do("frames 60");
        Assert.Contains("scene: Level 02a 10", Do("show"));
        Do("touch Title 1", "frames 200");
        Assert.StartsWith("scene: Main Menu\nCredits Panel: Credits\nCredits Text: ", Do("show"));
    }

    [Fact]
    public void PauseMenuPausesResumesRestartsAndQuits()
    {
        EnterLevel(2);
        Do("click Pause Button");
        Assert.Contains("Title: Paused", Do("show"));
        Assert.Equal(0f, Time.timeScale);
        // Escape toggles the pause menu: the first press resumes with timeScale 1, and the second
        // reopens it.
        Do("escape");
        Assert.DoesNotContain("Title:", Do("show"));
        Assert.Equal(1f, Time.timeScale);
        Do("escape", "click Resume");
        Assert.DoesNotContain("Title:", Do("show"));
        Do("touch Black Hole 200", "click Pause Button", "click Restart", "frames 200");
        // A restart puts the ship back at x = -12, its start position, even after 200 frames of
        // flying.
        Assert.Equal(-12f, GameObject.Find("Player").transform.position.x);
        Assert.Contains("scene: Level 02a 2", Do("show"));
        Do("click Pause Button", "click Quit", "frames 200");
        Assert.Equal("scene: Main Menu\nLevels Panel: Levels", Do("show"));
    }

    [Fact]
    public void LevelIsBoughtWith500Stars()
    {
        EnterLevel(3);
        Saved.stars = 500;
        FlyToHole();
        Do("click Next Level");
        GameObject buyPanel = GameObject.Find("Buy Panel");
        Do("escape");
        Assert.False(buyPanel.activeSelf);
        // Escape closes the Buy Panel. Buying with stars closes it too, marks index 3 as owned and
        // leaves one star, which also shows in the UI.
        Do("click Next Level", "click Buy With Stars");
        Assert.False(buyPanel.activeSelf);
        Assert.True(Saved.levelsBoughtByStars[3]);
        Assert.Equal(1, Saved.stars);
        Assert.Contains("Stars: 1", Do("show"));
        Do("click Next Level", "frames 200");
        Assert.Contains("scene: Level 02a 4", Do("show"));
    }

    [Fact]
    public void StoreRefusesUntilPaidThenOwnsTheLevelOrAllLevels()
    {
        EnterLevel(3);
        FlyToHole();
        Do("click Next Level");
        GameObject buyPanel = GameObject.Find("Buy Panel");
        Do("click Buy");
        Assert.True(buyPanel.activeSelf);
        Assert.False(Saved.levelsBoughtByMoney[3]);
        // Store.paid lists the product ids the store accepts; until the id is added, Buy leaves
        // the panel open and the level unbought. LEVEL_IDS[0] buys index 3, level 4, and leaves
        // the other levels and the ads unchanged.
        Store.paid.Add(MyConstants.LEVEL_IDS[0]);
        Do("click Buy");
        Assert.False(buyPanel.activeSelf);
        Assert.True(Saved.levelsBoughtByMoney[3]);
        Assert.False(Saved.levelsBoughtByMoney[4]);
        Assert.True(Saved.isAdsAllowed);
        Store.paid.Add(MyConstants.ALL_LEVELS_ID);
        // The panel closed after the first purchase, so it is reopened here before buying all
        // levels.
        Get<GameplayMenuController>("Canvas").OpenBuyPanel(3);
        Do("click Buy All");
        Assert.False(buyPanel.activeSelf);
        Reboot();
        // Buying all levels marks every level as owned and unlocked and turns ads off, and all of
        // this persists across a reboot.
        Assert.All(Saved.levelsBoughtByMoney, Assert.True);
        Assert.All(Saved.levelsState, Assert.True);
        Assert.False(Saved.isAdsAllowed);
    }

    [Fact]
    public void RewardedVideoAddsSavedStarsAndAFailedLoadAsksAgain()
    {
        EnterLevel(2);
        AdsController.instance.ShowVideo();
        Do("frames 2");
        Assert.Contains("Stars: 10", Do("show"));
        Reboot();
        Assert.Equal(10, Saved.stars);
        // With loads failing, a single LoadVideo call leads to four load attempts within three
        // frames, and showing the video then adds no stars.
        AppLovin.loadsFail = true;
        int loads = AppLovin.loads;
        AdsController.instance.LoadVideo();
        Do("frames 3");
        Assert.Equal(4, AppLovin.loads - loads);
        AdsController.instance.ShowVideo();
        Do("frames 3");
        Assert.Equal(10, Saved.stars);

        CultureInfo commaDecimals = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        commaDecimals.NumberFormat.NumberDecimalSeparator = ",";
        commaDecimals.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo original = CultureInfo.CurrentCulture;
        // The reward "5.0" is read under a culture where "," is the decimal separator and "."
        // groups thousands, where a current-culture parse would give 50. The expected 15 (10 plus
        // 5) requires a culture-independent parse. The culture is process-wide, so it is restored
        // in the finally block.
        CultureInfo.CurrentCulture = commaDecimals;
        try
        {
            AppLovin.loadsFail = false;
            AppLovin.rewardAmount = "5.0";
            AdsController.instance.LoadVideo();
            AdsController.instance.ShowVideo();
            Do("frames 3");
            Assert.Equal(15, Saved.stars);
        }
        finally
        {
            CultureInfo.CurrentCulture = original;
        }
    }

    [Fact]
    public void MusicKeepsSavedVolumesSkipsMutedMenuMusicAndChangesLevelTracks()
    {
        Do("frames 1");
        Saved.musicVolume = 0f;
        Saved.soundVolume = 0.3f;
        Saved.Save();
        // The reboot applies the saved volumes. With music at 0, the menu starts no music and
        // assigns no clip.
        Reboot();
        AudioSource[] sources = Get<AudioController>("Controllers").GetComponents<AudioSource>();
        Assert.Equal(0f, sources[0].volume);
        Assert.Equal(0.3f, sources[1].volume);
        Assert.False(sources[0].isPlaying);
        Assert.Null(sources[0].clip);
        EnterLevel(2);
        Assert.StartsWith("level music", sources[0].clip.name);
        // Each of five restarts must pick a different level track from the one just played.
        for (int i = 0; i < 5; i++)
        {
            AudioClip played = sources[0].clip;
            Do("click Pause Button", "click Restart", "frames 200");
            Assert.NotEqual(played, sources[0].clip);
        }
    }

    [Fact]
    public void CreditsScrollReturnToMainAndStartAgain()
    {
        Do("frames 200", "click Credits");
        Transform text = GameObject.Find("Credits Text").transform;
        Do("frames 299");
        // After 299 frames, the credits text has scrolled to y = -100; after 400 more frames, the
        // credits end and the main panel is back.
        Assert.Equal(-100f, text.position.y, 0.1f);
        Assert.Contains("Credits Text: Project director", Do("show"));
        Do("frames 400");
        Assert.Equal("scene: Main Menu\nMain Panel: Main", Do("show"));
        Assert.Equal(GameController.Menu.Main, GameController.instance.MenuStatus);
        Do("click Credits");
        // Opening the credits again restarts the scroll from near its start, about 3.3 above
        // -1100, rather than from where it stopped.
        Assert.Equal(-1100f + 200f / 60f, text.position.y, 0.5f);
    }

    [Fact]
    public void InfoPanelFreezesLevelOneUntilTappedOnce()
    {
        Do("frames 200");
        // Level 1 opens with the Info panel and timeScale 0, so a 60-frame touch leaves the ship
        // at its start x of -12.
        Do("click Play", "click Level 1", "frames 100", "touch Black Hole 60");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(-12f, GameObject.Find("Player").transform.position.x);
        Do("touch Info 1");
        Assert.Null(GameObject.Find("Info"));
        Assert.Equal(1f, Time.timeScale);
        // Once tapped, the Info panel does not come back after a restart, and isInfoWatched is
        // saved.
        Do("click Pause Button", "click Restart", "frames 200");
        Assert.Null(GameObject.Find("Info"));
        Reboot();
        Assert.True(Saved.isInfoWatched);
    }
}
