// Stand-in for the MoPub Unity SDK: the Android entry points the game calls. Every request fills,
// every show of a loaded ad is watched to the end; banners only keep their state.
using System.Collections.Generic;
using UnityEngine;

public class MoPubAndroid : MoPubBase
{
    static readonly HashSet<string> loadedInterstitials = new HashSet<string>();
    static readonly HashSet<string> loadedRewardedVideos = new HashSet<string>();
    static readonly Dictionary<string, bool> bannerShown = new Dictionary<string, bool>();

    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
        // A new session (a start) has nothing loaded until it requests it.
        loadedInterstitials.Clear();
        loadedRewardedVideos.Clear();
        MoPubManager.PostSdkInitialized(sdkConfiguration.AdUnitId);
    }

    /// <summary>
    /// These plugin loads are empty in this stub, while the SDK loads the network plugins for the
    /// ad units here.
    /// </summary>
    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        bannerShown[adUnitId] = true;
        Debug.Log("MoPub: banner " + adUnitId + " created at " + position);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        if (!bannerShown.ContainsKey(adUnitId))
        {
            Debug.Log("MoPub: no banner " + adUnitId + " to " + (shouldShow ? "show" : "hide"));
            return;
        }
        bannerShown[adUnitId] = shouldShow;
        Debug.Log("MoPub: banner " + adUnitId + (shouldShow ? " shown" : " hidden"));
    }

    /// <summary>
    /// Every request fills on the next frame here, while the SDK can fail one and raise its failed
    /// event.
    /// </summary>
    public static void RequestInterstitialAd(string adUnitId)
    {
        MoPubManager.PostInterstitialLoaded(adUnitId, () => loadedInterstitials.Add(adUnitId));
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        if (!loadedInterstitials.Remove(adUnitId))
        {
            Debug.Log("MoPub: no interstitial loaded for " + adUnitId);
            return;
        }
        Debug.Log("MoPub: showing interstitial " + adUnitId);
        MoPubManager.PostInterstitialViewed(adUnitId);
    }

    public static void RequestRewardedVideo(string adUnitId)
    {
        MoPubManager.PostRewardedVideoLoaded(adUnitId, () => loadedRewardedVideos.Add(adUnitId));
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return loadedRewardedVideos.Contains(adUnitId);
    }

    public static void ShowRewardedVideo(string adUnitId)
    {
        if (!loadedRewardedVideos.Remove(adUnitId))
        {
            Debug.Log("MoPub: no rewarded video loaded for " + adUnitId);
            MoPubManager.PostRewardedVideoFailedToPlay(adUnitId, "No ad loaded");
            return;
        }
        Debug.Log("MoPub: showing rewarded video " + adUnitId);
        MoPubManager.PostRewardedVideoWatched(adUnitId, "Reward", 1f);
    }
}
