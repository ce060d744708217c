/*
 * Keeps one instance across scene loads that reads saved progress in Awake and mirrors it into
 * public fields that other code reads and changes. Save writes those fields back to disk. Load
 * reads the binary save into data, lets only GameData, bool[] and float[] through its binder, and
 * swallows any failure, leaving data as it was. On a first start, defaults are built, saved and
 * reloaded. PurchaseController checks decide which levels count as bought with money.
 * CheckAdsAllowed turns ads off once every level is bought one way or the other.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveLoadController : MonoBehaviour
{
    /// <summary>
    /// Holds the last loaded or created GameData. Save copies the public fields into it before
    /// writing, so those fields are what reaches the file.
    /// </summary>
    private GameData data;
    public static SaveLoadController instance;
    [HideInInspector]
    public int lastLevelPlayed;
    [HideInInspector]
    public int stars;
    [HideInInspector]
    public bool isGameStartedFirstTime;
    [HideInInspector]
    public bool isInfoWatched;
    [HideInInspector]
    public bool vibration;
    [HideInInspector]
    public bool isAdsAllowed;
    [HideInInspector]
    public float musicVolume;
    [HideInInspector]
    public float soundVolume;
    [HideInInspector]
    public bool[] levelsState;
    [HideInInspector]
    public bool[] levelsBoughtByStars;
    [HideInInspector]
    public bool[] levelsBoughtByMoney;
    [HideInInspector]
    public float[] levelsTime;

    private void Awake()
    {
        MakeSingleton();
        InitializeGameVariables();
    }

    private void MakeSingleton()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void InitializeGameVariables()
    {
        // A missing or unreadable file leaves data null, because nothing has assigned it yet, and
        // that case is treated as a first start.
        Load();  
        if (data != null)
        {
            isGameStartedFirstTime = data.IsGameStartedFirstTime;
        }
        else
        {
            isGameStartedFirstTime = true;
        }       
        if (isGameStartedFirstTime)
        {
            // The flag is cleared before the defaults are saved, so the next launch takes the else
            // branch and reads the file.
            isGameStartedFirstTime = false;
            isInfoWatched = false;
            stars = 0;
            lastLevelPlayed = -1;
            musicVolume = 0.5f;
            soundVolume = 0.7f;
            vibration = false;
            isAdsAllowed = true;
            // Scene count minus 2 sizes every per-level array; for example, 12 scenes give arrays
            // of 10.
            levelsState = new bool[LevelManager.GetSceneCount() - 2];
            levelsBoughtByStars = new bool[LevelManager.GetSceneCount() - 2];
            levelsBoughtByMoney = new bool[LevelManager.GetSceneCount() - 2];
            levelsTime = new float[LevelManager.GetSceneCount() - 2];
            // Only level 0 starts unlocked.
            levelsState[0] = true;
            for (int i = 1; i < levelsState.Length; i++)
            {
                levelsState[i] = false;
            }
            // The first three levels count as bought both ways. From index 3 onward, money
            // ownership comes from the store, with LEVEL_IDS[0] matching level 3.
            levelsBoughtByStars[0] = true;
            levelsBoughtByStars[1] = true;
            levelsBoughtByStars[2] = true;
            for (int i = 3; i < levelsBoughtByStars.Length; i++)
            {
                levelsBoughtByStars[i] = false;
            }
            levelsBoughtByMoney[0] = true;
            levelsBoughtByMoney[1] = true;
            levelsBoughtByMoney[2] = true;
            for (int i = 3; i < levelsBoughtByMoney.Length; i++)
            {
                // LEVEL_IDS needs at least length minus 3 entries, or this throws.
                levelsBoughtByMoney[i] = PurchaseController.instance.IsProductPurchased(MyConstants.LEVEL_IDS[i - 3]);
            }
            for (int i = 0; i < levelsTime.Length; i++)
            {
                levelsTime[i] = 0f;
            }            
            data = new GameData();
            data.IsGameStartedFirstTime = isGameStartedFirstTime;
            data.IsInfoWatched = isInfoWatched;
            data.Stars = stars;
            data.LastLevelPlayed = lastLevelPlayed;
            data.MusicVolume = musicVolume;
            data.SoundVolume = soundVolume;
            data.Vibration = vibration;
            data.IsAdsAllowed = isAdsAllowed;
            data.LevelsState = levelsState;
            data.LevelsBoughtByStars = levelsBoughtByStars;
            data.LevelsBoughtByMoney = levelsBoughtByMoney;
            data.LevelsTime = levelsTime;
            // Load rereads what was just written. If Save failed, data keeps the object built
            // here.
            Save();
            Load();
        }
        else
        {
            isGameStartedFirstTime = data.IsGameStartedFirstTime;
            isInfoWatched = data.IsInfoWatched;
            stars = data.Stars;
            lastLevelPlayed = data.LastLevelPlayed;
            musicVolume = data.MusicVolume;
            soundVolume = data.SoundVolume;
            vibration = data.Vibration;
            isAdsAllowed = data.IsAdsAllowed;
            levelsState = data.LevelsState;
            levelsBoughtByStars = data.LevelsBoughtByStars;
            levelsBoughtByMoney = data.LevelsBoughtByMoney;
            levelsTime = data.LevelsTime;
        }
    }

	public void UpdateLevelsBoughtByMoney()
    {
        // Owning the all-levels product unlocks every level, marks each as bought and turns ads
        // off. Otherwise each level from index 3 is rechecked against its own product and ads are
        // reconsidered.
        if (PurchaseController.instance.IsProductPurchased(MyConstants.ALL_LEVELS_ID))
        {
            for (int i = 0; i < levelsBoughtByMoney.Length; i++)
            {
                levelsBoughtByMoney[i] = true;
                levelsState[i] = true;
                isAdsAllowed = false;
            }
        }
        else
        {
            for (int i = 3; i < levelsBoughtByMoney.Length; i++)
            {
                levelsBoughtByMoney[i] = PurchaseController.instance.IsProductPurchased(MyConstants.LEVEL_IDS[i - 3]);
            }
            CheckAdsAllowed();
        }
        Save();
    }

    /// <summary>
    /// Ads stay on while any level is bought neither with money nor with stars. Once ads are off,
    /// this method never turns them back on.
    /// </summary>
    public void CheckAdsAllowed()
    {
        if (!isAdsAllowed)
            return;
        for (int i = 0; i < LevelManager.GetSceneCount() - 2; i++)
        {
            if (!levelsBoughtByMoney[i] && !levelsBoughtByStars[i])
                return;
        }
        isAdsAllowed = false;
    }

    public void Save()
    {
        FileStream file = null;
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The data is written, unbuffered so that a failed write throws here, to a temporary
            // file that replaces the save only once it is complete, so the last save stays whole.
            string path = Application.persistentDataPath + MyConstants.SAVE_FILENAME;
            file = File.Create(path + ".tmp", 1);
            // When data is null nothing is serialized, and the existing save file is left
            // untouched.
            if (data != null)
            {
                data.IsGameStartedFirstTime = isGameStartedFirstTime;
                data.IsInfoWatched = isInfoWatched;
                data.Stars = stars;
                data.LastLevelPlayed = lastLevelPlayed;
                data.MusicVolume = musicVolume;
                data.SoundVolume = soundVolume;
                data.Vibration = vibration;
                data.IsAdsAllowed = isAdsAllowed;
                data.LevelsState = levelsState;
                data.LevelsBoughtByStars = levelsBoughtByStars;
                data.LevelsBoughtByMoney = levelsBoughtByMoney;
                data.LevelsTime = levelsTime;
                bf.Serialize(file, data);
                // The stream is closed before the swap so the temp file can be renamed. The
                // finally block closes it again, which has no further effect.
                file.Close();
                // File.Replace needs an existing target, so the very first save uses File.Move
                // instead.
                if (File.Exists(path)) File.Replace(path + ".tmp", path, null);
                else File.Move(path + ".tmp", path);
            }
        }
        catch (System.Exception e) { Debug.LogException(e); }
        finally
        {
            if (file != null) file.Close();
        }
    }

    public void Load()
    {
        FileStream file = null;
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // Every type name the stream asks for passes through GameDataBinder, so an unexpected
            // type throws and the catch keeps the previous data.
            bf.Binder = new GameDataBinder();
            file = File.Open(Application.persistentDataPath + MyConstants.SAVE_FILENAME, FileMode.Open);
            data = (GameData)bf.Deserialize(file);
        }
        catch (System.Exception e) { }
        finally
        {
            if (file != null) file.Close();
        }
    }

    /// <summary>
    /// Maps type names read from a save to the only three types it may contain and rejects
    /// everything else.
    /// </summary>
    private sealed class GameDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Matching uses the full type name only and ignores assemblyName.
            if (typeName == typeof(GameData).FullName) return typeof(GameData);
            if (typeName == typeof(bool[]).FullName) return typeof(bool[]);
            if (typeName == typeof(float[]).FullName) return typeof(float[]);
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
}
