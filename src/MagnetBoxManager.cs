/*
 * Turns the magnet on after a rewarded video. OnVideoWatched shows the shared reward panel, and
 * closing it runs OnVideoEffectClosed, hooked up in Start, which activates magnetMerge and logs
 * the click. BoxesSpawner offers no magnet box while magnetMerge reports itself activated.
 */
using UnityEngine;
using UnityEngine.UI;

using Tickets;
using System;

public class MagnetBoxManager : MonoBehaviour
{
    public System.Action onVideoEffectClose;
    [SerializeField]
    private MagnetMerge magnetMerge;
    [SerializeField]
    private Sprite rewardSprite;

    void Start()
    {
        onVideoEffectClose += OnVideoEffectClosed;
    }

    [ContextMenu("On Video Watched")]
    public void OnVideoWatched()
    {
        Features.VideoWatchedEffect.Instance.ShowEffect("MAGNET IS WORKING FOR 3 MIN NOW! Hurray!", rewardSprite, onVideoEffectClose);
        Facebook.FacebookAnalyticsManager.TrackEvent("magnetbox_shown");
    }

    public void OnVideoEffectClosed()
    {
        magnetMerge.ActivateFromVideoWatching();
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.magnetBoxBoosterVideoClicked);
    }
}
