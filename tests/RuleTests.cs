/*
 * Tests of game rules that drive a level through GameTest helpers: entering a level, flying to the
 * hole, touching toward an object until a condition holds, and running text commands whose "show"
 * output is checked, while reading and writing Saved state directly.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void SlowerWinKeepsTheRecord()
    {
        EnterLevel(1);
        // A one-second record makes this flight slower, so the record must stay 1 second.
        Saved.levelsTime[0] = 1f;
        FlyToHole();
        Assert.Contains("Record: 0:01", Do("show"));
        Assert.Equal(1f, Saved.levelsTime[0]);
    }

    [Fact]
    public void AdsTurnOffOnlyWhenEveryLevelIsOwnedAndStayOff()
    {
        Do("frames 1");
        // Levels 3 to 8 bought with stars still allow ads, but buying level 9 with money turns
        // them off.
        for (int i = 3; i < 9; i++) Saved.levelsBoughtByStars[i] = true;
        Saved.CheckAdsAllowed();
        Assert.True(Saved.isAdsAllowed);
        Saved.levelsBoughtByMoney[9] = true;
        Saved.CheckAdsAllowed();
        Assert.False(Saved.isAdsAllowed);
        // Undoing the purchase checks that ads stay off.
        Saved.levelsBoughtByMoney[9] = false;
        Saved.CheckAdsAllowed();
        Assert.False(Saved.isAdsAllowed);
    }

    [Fact]
    public void NextLevelOpensUnpaidLevelWhenAdsAreOff()
    {
        EnterLevel(3);
        Saved.isAdsAllowed = false;
        FlyToHole();
        Do("click Next Level", "frames 200");
        Assert.Contains("scene: Level 02a 4", Do("show"));
    }

    [Fact]
    public void RefuelWhileRunningOutSavesTheShip()
    {
        EnterLevel(1);
        TouchPlayerController ship = Get<TouchPlayerController>("Player");
        // Fast fuel loss empties the tank, then moving Fuel 1 onto the ship must refill it to 10
        // before death.
        ship.fuelLossRate = 5f;
        TouchUntil("Black Hole", () => ship.Fuel == 0f);
        GameObject.Find("Fuel 1").transform.position = ship.transform.position;
        Do("frames 400");
        Assert.Equal(10f, ship.Fuel);
        Assert.DoesNotContain("Title:", Do("show"));
    }

    [Fact]
    public void LostLevelShowsTheSavedStarsAgain()
    {
        EnterLevel(1);
        // A disabled collider means Star 1 was collected, and death resets the count to the saved
        // 0.
        TouchUntil("Black Hole", () => !Get<Collider2D>("Star 1").enabled);
        Assert.Contains("Stars: 1", Do("show"));
        Get<TouchPlayerController>("Player").Death(true);
        Assert.Contains("Stars: 0", Do("show"));
    }

    [Fact]
    public void RotatorsTurnTheirWayAndSwingWithinTheirAngle()
    {
        EnterLevel(2);
        Transform swinging = GameObject.Find("Obstacle 1").transform;
        Transform clockwise = GameObject.Find("Obstacle 2").transform;
        float start = clockwise.eulerAngles.z, low = 360f, high = 0f;
        for (int i = 0; i < 300; i++)
        {
            Do("frames 1");
            float z = swinging.eulerAngles.z;
            // The angle wraps at 0, so the swing is within 46 degrees each way.
            Assert.True(z <= 46f || z >= 314f, "swung to " + z);
            if (z < 180f) high = Mathf.Max(high, z);
            else low = System.Math.Min(low, z);
        }
        Assert.True(high > 44f && low < 316f);
        // A clockwise turn lowers z, and adding 360 before the modulo gives the amount turned.
        Assert.Equal(225f, (start - clockwise.eulerAngles.z + 360f) % 360f, 0.5f);
    }
}
