// Stand-in of the AppLovin ad SDK (an ad service, not rebuilt): the six calls that AdsController
// makes. It shows no ad; it sends the SDK's events, one frame later, to the listener object with
// SendMessage("onAppLovinEventReceived", text). Its caller (the example or a test) sets the reward
// and whether loads fail.
using UnityEngine;

public static class AppLovin
{
    public static string rewardAmount = "0";
    public static bool loadsFail;

    /// <summary>
    /// The loads asked for so far.
    /// </summary>
    public static int loads;

    private static string listener;
    private static bool ready;

    public static void SetSdkKey(string sdkKey)
    {
    }

    public static void InitializeSdk()
    {
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    public static void LoadRewardedInterstitial()
    {
        loads++;
        ready = !loadsFail;
        Send(loadsFail ? "LOADREWARDEDFAILED" : "LOADEDREWARDED");
    }

    public static bool IsIncentInterstitialReady()
    {
        return ready;
    }

    public static void ShowRewardedInterstitial()
    {
        ready = false;
        Send("REWARDAPPROVEDINFO|" + rewardAmount + "|stars");
        Send("HIDDENREWARDED");
    }

    private static void Send(string ev)
    {
        Engine.Post(() => GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", ev));
    }
}
