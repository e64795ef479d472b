using UnityEngine;

/// <summary>
/// The game's front over MyMopubManager. A rewarded video pays only the requester of its
/// VideoType, and only when the SDK reports the reward.
/// </summary>
public class AdsManager : SingletonBehaviour<AdsManager>
{
    [SerializeField] private MyMopubManager myMopubManager;
    [SerializeField] private InterstitialsManager interstitialsManager;

    [Header("Reward receivers without an Instance")]
    [SerializeField] private CoinsBoxManager coinsBoxManager;
    [SerializeField] private MagnetBoxManager magnetBoxManager;
    [SerializeField] private GameEvents.SpeedBoost.SpeedBoostManager speedBoostManager;
    [SerializeField] private PickABoxMinigame.CoinsReward pickABoxCoinsReward;
    [SerializeField] private DailyReward.Timer dailyRewardTimer;
    [SerializeField] private Pinata.Pinata pinata;
    [SerializeField] private Tickets.TicketForVideo ticketForVideo;
    [SerializeField] private Tickets.ExtendBonusForVideo extendBonusForVideo;
    [SerializeField] private Prestige.GoldPrestige goldPrestige;
    [SerializeField] private Upgrades.UpgradeForVideoIfNotEnoughCoins upgradeForVideoIfNotEnoughCoins;

    private bool bannerEnabledInConfig = true;
    private bool bannerCreated;

    private VideoType requestedVideoType;
    private bool rewardPending;

    /// <summary>
    /// Set by the config and A/B tests; a banner already created follows it at once.
    /// </summary>
    public bool BannerEnabledInConfig
    {
        get { return bannerEnabledInConfig; }
        set
        {
            bannerEnabledInConfig = value;
            if (!value)
            {
                HideBanner();
            }
            else if (bannerCreated)
            {
                ShowBanner();
            }
        }
    }

    public bool IsVideoAvailable()
    {
        return myMopubManager.IsVideoAvailable();
    }

    /// <summary>
    /// With no video loaded nothing is shown and a new one is requested.
    /// </summary>
    public void ShowRewardedVideo(VideoType videoType)
    {
        if (!IsVideoAvailable())
        {
            myMopubManager.RequestRewardedVideo();
            return;
        }

        requestedVideoType = videoType;
        rewardPending = true;
        myMopubManager.ShowRewardedVideo();
    }

    /// <summary>
    /// Called by MyMopubManager on the SDK's reward event; pays once per shown video.
    /// </summary>
    public void GiveReward()
    {
        if (!rewardPending)
        {
            return;
        }
        rewardPending = false;

        interstitialsManager.OnAnyVideoWatched();
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_Total);

        switch (requestedVideoType)
        {
            case VideoType.DoubleCoinsProduction:
                DoubleCoinsProduction.Instance.VideoWatchedCallback();
                break;
            case VideoType.GetMinionFromShop:
                WatchToGetMinionFromShop.Instance.VideoWatchedCallback();
                break;
            case VideoType.WelcomeBack:
                WelcomeBack.Instance.OnVideoWatched();
                break;
            case VideoType.CoinsBox:
                coinsBoxManager.OnVideoWatched();
                break;
            case VideoType.PickABoxMinigame:
                pickABoxCoinsReward.OnVideoWatched();
                break;
            case VideoType.ReduceDailyTimer:
                dailyRewardTimer.OnVideoWatched();
                break;
            case VideoType.DoublePinata:
                pinata.VideoWatched();
                break;
            case VideoType.Ticket:
                ticketForVideo.OnVideoWatched();
                break;
            case VideoType.WeaponBox:
                GameEvents.WeaponBox.WeaponBoxManager.Instance.OnVideoWatched(false);
                break;
            case VideoType.TwoInOne:
                GameEvents.TwoInOne.TwoInOneManager.Instance.OnVideoWatched();
                break;
            case VideoType.MagnetBox:
                magnetBoxManager.OnVideoWatched();
                break;
            case VideoType.LevelUp:
                Levels.LevelsManager.Instance.OnVideoWatched();
                break;
            case VideoType.PrestigeBoost:
                goldPrestige.OnVideoWatched();
                break;
            case VideoType.SpeedBoostBox:
                speedBoostManager.OnVideoWatched();
                break;
            case VideoType.NotEnoughCoinsUpgrade:
                upgradeForVideoIfNotEnoughCoins.OnVideoWatched();
                break;
            case VideoType.ExtendBonus:
                extendBonusForVideo.OnVideoWatched();
                break;
        }
    }

    public void CreateBanner()
    {
        if (CanShowBanner() && !bannerCreated)
        {
            myMopubManager.CreateBanner();
            bannerCreated = true;
        }
    }

    /// <summary>
    /// Creates the banner on its first show.
    /// </summary>
    public void ShowBanner()
    {
        if (!CanShowBanner())
        {
            return;
        }

        if (bannerCreated)
        {
            myMopubManager.ShowBanner();
        }
        else
        {
            CreateBanner();
        }
    }

    public void HideBanner()
    {
        CancelInvoke("ShowBanner");
        if (bannerCreated)
        {
            myMopubManager.HideBanner();
        }
    }

    public void ShowBannerWithDelay(int seconds)
    {
        CancelInvoke("ShowBanner");
        Invoke("ShowBanner", seconds);
    }

    public void OnLoadedBannerSettingsFromConfig(bool bannerEnabled)
    {
        BannerEnabledInConfig = bannerEnabled;
    }

    /// <summary>
    /// Any purchase removes ads for good: InterstitialsManager and MyMopubManager read "RemoveAds".
    /// </summary>
    public void RemoveAdsOnMakeAnyPurchase()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.Save();
        HideBanner();
    }

    private bool CanShowBanner()
    {
        return bannerEnabledInConfig && PlayerPrefs.GetInt("RemoveAds") == 0;
    }
}
