// Stand-in for the AppLovin Unity SDK: the static calls ApplovinInitialization makes. A preload or
// load fills at once; a show of a loaded ad is logged and used up.
using UnityEngine;

public static class AppLovin
{
    static string sdkKey;
    static bool interstitialLoaded;
    static bool rewardedLoaded;

    public static void SetSdkKey(string key)
    {
        sdkKey = key;
    }

    public static void InitializeSdk()
    {
        Debug.Log("AppLovin: SDK initialized with key " + sdkKey);
    }

    public static void PreloadInterstitial()
    {
        interstitialLoaded = true;
    }

    public static void ShowInterstitial()
    {
        if (!interstitialLoaded)
        {
            Debug.Log("AppLovin: no interstitial loaded");
            return;
        }
        interstitialLoaded = false;
        Debug.Log("AppLovin: showing interstitial");
    }

    public static void LoadRewardedInterstitial()
    {
        rewardedLoaded = true;
    }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedLoaded)
        {
            Debug.Log("AppLovin: no rewarded video loaded");
            return;
        }
        rewardedLoaded = false;
        Debug.Log("AppLovin: showing rewarded video");
    }
}
