using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the example's scenes and input, each test with its own save folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory("game-test-").FullName;

    protected GameTest()
    {
        Store.paid.Clear();
        Host.Boot(folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    protected static SaveLoadController Saved { get { return SaveLoadController.instance; } }

    protected static string Do(params string[] commands)
    {
        string shown = string.Empty;
        foreach (string command in commands) shown = Host.Do(command);
        return shown;
    }

    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected void Reboot()
    {
        Host.Boot(folder);
        Do("frames 150");
    }

    /// <summary>
    /// From the splash to the level through the level select; the level is unlocked first.
    /// </summary>
    protected static void EnterLevel(int number)
    {
        Do("frames 150");
        Saved.levelsState[number - 1] = true;
        Do("click Play", "click Level " + number, "frames 100");
        Assert.Contains("scene: Level 02a " + number, Do("show"));
        if (number == 1) Do("touch Info 1");
    }

    /// <summary>
    /// Steers to the black hole until the ship reaches it, then waits for the end panel.
    /// </summary>
    protected static void FlyToHole()
    {
        TouchUntil("Black Hole", () => !Get<PolygonCollider2D>("Player").enabled);
        Do("frames 100");
    }

    /// <summary>
    /// Holds a touch on the object, a frame at a time, until done; at most 15 seconds.
    /// </summary>
    protected static void TouchUntil(string name, Func<bool> done)
    {
        for (int i = 0; i < 900 && !done(); i++) Do("touch " + name + " 1");
        Assert.True(done());
    }

    protected static void Hold(Vector2 screenPoint, int frames)
    {
        Input.touches.Add(screenPoint);
        Engine.Run(frames, Host.FrameSeconds);
        Input.touches.Clear();
    }
}
