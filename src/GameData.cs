/*
 * Holds the saved game state as private fields, each exposed through a get/set property with no
 * checks. The class is marked Serializable so that BinaryFormatter can write and read a whole
 * instance. SaveLoadController creates the four per-level arrays with one shared length and copies
 * its public fields in and out of this object.
 */
using System;

[Serializable]
class GameData
{
    private bool isGameStartedFirstTime;
    private bool isInfoWatched;
    /// <summary>
    /// SaveLoadController writes -1 here on a first start.
    /// </summary>
    private int lastLevelPlayed;
    private int stars;
    /// <summary>
    /// The volumes are plain floats, and SaveLoadController's first-start defaults are 0.5 for
    /// music and 0.7 for sound.
    /// </summary>
    private float musicVolume;
    private float soundVolume;
    private bool vibration;
    private bool isAdsAllowed;
    /// <summary>
    /// The array properties store and return the array reference itself. A caller that changes an
    /// element therefore changes this object's data, and arrays assigned from SaveLoadController
    /// stay shared with its fields.
    /// </summary>
    private bool[] levelsState;
    private bool[] levelsBoughtByStars;
    private bool[] levelsBoughtByMoney;
    private float[] levelsTime;

    public bool IsGameStartedFirstTime
    {
        get
        {
            return isGameStartedFirstTime;
        }

        set
        {
            isGameStartedFirstTime = value;
        }
    }

    public bool IsInfoWatched
    {
        get
        {
            return isInfoWatched;
        }

        set
        {
            isInfoWatched = value;
        }
    }

    public int LastLevelPlayed
    {
        get
        {
            return lastLevelPlayed;
        }

        set
        {
            lastLevelPlayed = value;
        }
    }

    public int Stars
    {
        get
        {
            return stars;
        }

        set
        {
            stars = value;
        }
    }

    public float MusicVolume
    {
        get
        {
            return musicVolume;
        }

        set
        {
            musicVolume = value;
        }
    }

    public float SoundVolume
    {
        get
        {
            return soundVolume;
        }

        set
        {
            soundVolume = value;
        }
    }

    public bool Vibration
    {
        get
        {
            return vibration;
        }

        set
        {
            vibration = value;
        }
    }

    public bool IsAdsAllowed
    {
        get
        {
            return isAdsAllowed;
        }

        set
        {
            isAdsAllowed = value;
        }
    }

    public bool[] LevelsState
    {
        get
        {
            return levelsState;
        }

        set
        {
            levelsState = value;
        }
    }

    public bool[] LevelsBoughtByStars
    {
        get
        {
            return levelsBoughtByStars;
        }

        set
        {
            levelsBoughtByStars = value;
        }
    }

    public bool[] LevelsBoughtByMoney
    {
        get
        {
            return levelsBoughtByMoney;
        }

        set
        {
            levelsBoughtByMoney = value;
        }
    }

    public float[] LevelsTime
    {
        get
        {
            return levelsTime;
        }

        set
        {
            levelsTime = value;
        }
    }
}
