using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game.
/// </summary>
public class JobTests : GameTest
{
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
        Assert.Equal(new[] { true, true, true, false }, Saved.levelsBoughtByStars.Take(4));
        Assert.Equal(10, Saved.levelsTime.Length);
        Assert.True(Saved.isAdsAllowed);
    }
}
