// Stand-in for the MoPub Unity SDK: MoPubManager's static callback events. The stand-in raises them
// through UnityEngine.Dispatcher, so they arrive on a later frame as the real SDK's callbacks do.
using System;
using UnityEngine;

public class MoPubManager
{
#pragma warning disable 0067 // declared because the game subscribes; the stand-in never fails or expires an ad
    public static event Action<string> OnSdkInitializedEvent;

    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;

    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;
#pragma warning restore 0067

    // Each Post* queues the callback for the next frame; the handlers are read when it runs.
    internal static void PostSdkInitialized(string adUnitId)
    {
        Dispatcher.Post(() => OnSdkInitializedEvent?.Invoke(adUnitId));
    }

    internal static void PostInterstitialLoaded(string adUnitId, Action before)
    {
        Dispatcher.Post(() =>
        {
            before();
            OnInterstitialLoadedEvent?.Invoke(adUnitId);
        });
    }

    // Shown on the next frame, dismissed on the frame after, as a viewed interstitial.
    internal static void PostInterstitialViewed(string adUnitId)
    {
        Dispatcher.Post(() =>
        {
            OnInterstitialShownEvent?.Invoke(adUnitId);
            Dispatcher.Post(() => OnInterstitialDismissedEvent?.Invoke(adUnitId));
        });
    }

    internal static void PostRewardedVideoLoaded(string adUnitId, Action before)
    {
        Dispatcher.Post(() =>
        {
            before();
            OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
        });
    }

    // Shown on the next frame; the reward and the close on the frame after, as a watched video.
    internal static void PostRewardedVideoWatched(string adUnitId, string label, float amount)
    {
        Dispatcher.Post(() =>
        {
            OnRewardedVideoShownEvent?.Invoke(adUnitId);
            Dispatcher.Post(() =>
            {
                OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, label, amount);
                OnRewardedVideoClosedEvent?.Invoke(adUnitId);
            });
        });
    }

    internal static void PostRewardedVideoFailedToPlay(string adUnitId, string error)
    {
        Dispatcher.Post(() => OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, error));
    }
}
