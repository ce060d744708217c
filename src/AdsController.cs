/*
 * Keeps one persistent object that sets up the AppLovin SDK, keeps a rewarded video loaded and
 * turns approved rewards into saved stars. Start registers this object by name as the SDK's
 * listener, so the SDK's event messages reach onAppLovinEventReceived. That method credits stars,
 * or asks for a new video after a failed load or a closed one.
 */
using UnityEngine;

public class AdsController : MonoBehaviour
{
    public static AdsController instance;

    private const string SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";

    private void Awake()
    {
        MakeSingleton();
    }

    private void MakeSingleton()
    {
        // A later copy destroys its own object, so only the first one keeps the static reference
        // and survives scene loads.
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

    private void Start()
    {
        AppLovin.SetSdkKey(SDK_KEY);
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(gameObject.name);

        LoadVideo();
    }

    public void LoadVideo()
    {
        AppLovin.LoadRewardedInterstitial();
    }

    public void ShowVideo()
    {
        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
        else
        {
            // When no video is ready, this call shows nothing and only starts a load, so a later
            // call can show it.
            LoadVideo();
        }
    }

    private void onAppLovinEventReceived(string ev)
    {
        // The event text is read as "REWARDAPPROVEDINFO|amount|name". The amount is parsed as a
        // float with a period as decimal mark, whatever the device's locale, and truncated, so
        // "5.0" gives 5 stars.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            char separator = '|';
            string[] splitResults = ev.Split(separator);
            int currencyAmount = (int)(float.Parse(splitResults[1], System.Globalization.CultureInfo.InvariantCulture));
            string currencyName = splitResults[2];

            SaveLoadController.instance.stars += currencyAmount;
            SaveLoadController.instance.Save();
            if (LevelUIController.instance != null)
            {
                LevelUIController.instance.UpdateStarsText();
            }
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            // A failed load is requested again at once, so loading resumes after every failure.
            LoadVideo();
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // After the video is closed, the next one is loaded for the following ShowVideo call.
            LoadVideo();
        }
    }
}
