using UnityEngine;
using Facebook;

/// <summary>
/// MoPub on Android with one ad unit per format, always index 0 of each array. Interstitial load
/// and show events go to InterstitialsManager, and rewards go to AdsManager.
/// </summary>
public class MyMopubManager : MonoBehaviour
{
    [SerializeField] private InterstitialsManager interstitialManager;
	[SerializeField] private MopubTestPanel mopubTestPanel;

    private readonly string[] _bannerAdUnits = new string[] {
	    "YOUR_BANNER_AD_UNIT_ID",
	};

	private readonly string[] _interstitialAdUnits = new string[] {
	    "YOUR_INTERSTITIAL_AD_UNIT_ID",
	};

	private readonly string[] _rewardedVideoAdUnits = new string[] {
	    "YOUR_REWARDED_VIDEO_AD_UNIT_ID",
	};

    private void Start ()
    {
		// Captured before index 0 is overwritten. SDK init therefore uses the configured banner
		// ID, while every later load and show uses the IDs from mopubTestPanel.
		string mainBannerID = _bannerAdUnits [0];
        // A missing key reads as 0.
        int testIDNumber = PlayerPrefs.GetInt("MopubIDFromTest");

		_bannerAdUnits[0] = mopubTestPanel.GetBannerID (testIDNumber);
        _interstitialAdUnits [0] = mopubTestPanel.GetInterstitialID (testIDNumber);
        _rewardedVideoAdUnits [0] = mopubTestPanel.GetRewardedVideoID(testIDNumber);

        // Initialize MoPub's SDK
        MoPubAndroid.InitializeSdk(new MoPubBase.SdkConfiguration {
            AdUnitId = mainBannerID,
			AdvancedBidders = new [] { MoPubBase.AdvancedBidder.AppLovin, MoPubBase.AdvancedBidder.AdColony, MoPubBase.AdvancedBidder.Facebook},
            NetworksToInit = new[] {
                MoPubBase.RewardedNetwork.AppLovin,
                MoPubBase.RewardedNetwork.AdMob,
                MoPubBase.RewardedNetwork.AdColony,
                MoPubBase.RewardedNetwork.IronSource,
                MoPubBase.RewardedNetwork.Facebook},
			MediationSettings = new MoPubBase.MediationSetting[0]
        });
    }

    private void OnEnable()
    {
        // The MoPubManager events are static. Each += here needs its -= in OnDisable, or handlers
        // outlive this object and fire twice after re-enabling.
        MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;

        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
    }

    private void OnDisable()
    {
        MoPubManager.OnSdkInitializedEvent -= OnSdkInitializedEvent;

        MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
    }

    // Called when the MoPub SDK is initialized.
    public void OnSdkInitializedEvent(string adUnitId)
    {
        Debug.Log("OnSdkInitializedEvent: " + adUnitId);
        // Plugin loading and the first rewarded request wait 0.2 s after SDK init.
        Invoke("LoadAdsWithDelay", 0.2f);
    }

    private void LoadAdsWithDelay ()
    {
        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);

        // Only the rewarded video is requested here. Interstitials are requested by
        // InterstitialsManager.
        RequestRewardedVideo();
    }

    public bool IsVideoAvailable()
    {
        // Reports only the index-0 rewarded unit.
        return MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    public void CreateBanner()
    {
        // No banner is created when ads are removed. ShowBanner and HideBanner do not check this.
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            MoPubAndroid.CreateBanner(_bannerAdUnits[0], MoPubBase.AdPosition.TopCenter);
            FacebookAnalyticsManager.TrackEvent("banner_shown");
        }
    }

    public void ShowBanner()
    {
        MoPubAndroid.ShowBanner(_bannerAdUnits[0], true);
    }

    public void HideBanner()
    {
        MoPubAndroid.ShowBanner(_bannerAdUnits[0], false);
    }

	public string GetBannerID()
	{
		return _bannerAdUnits [0];
	}

    public void LoadInterstitial()
    {
        MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0]);
    }

    public void ShowInterstitial()
    {
        MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[0]);
    }

	public string GetInterstitialID()
	{
		return _interstitialAdUnits [0];
	}

    // Called when an interstitial ad has successfully loaded for the given Ad Unit ID.
    private void OnInterstitialLoadedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialLoadedEvent: " + adUnitId);
        // Lets the next eligible panel close show this ad.
        interstitialManager.OnInterstitialLoaded();        
    }

    // Called when an interstitial ad has failed to intialize for the given Ad Unit ID.
    private void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        // Only tracked; the next load comes from InterstitialsManager on a later panel close.
        FacebookAnalyticsManager.TrackEvent("ad_interstitial_failed");
    }

    // Called when an interstitial ad has been displayed on Unity canvas for the given Ad Unit ID.
    private void OnInterstitialShownEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialShownEvent: " + adUnitId);
        // Clears the loaded flag so the same ad is not shown twice.
        interstitialManager.OnInterstitialShown();
    }

    // Called when the interstitial ad has been clicked for the given Ad Unit ID.
    private void OnInterstitialClickedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialClickedEvent: " + adUnitId);
    }

    // Called when an interstitial ad has been dismissed from Unity canvas for the given Ad Unit ID.
    private void OnInterstitialDismissedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialDismissedEvent: " + adUnitId);
    }

    // Called when an interstitial ad has expired for the given Ad Unit ID and the MoPub SDK has requested a new interstitial ad.
    private void OnInterstitialExpiredEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialExpiredEvent: " + adUnitId);
    }

//-------RewardedVideo-------------------------

    public void RequestRewardedVideo()
    {
        MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    public void ShowRewardedVideo()
    {
        MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[0]);
        // The next video is requested 1 s after showing, so one is loading for the following
        // watch.
        Invoke("RequestRewardedVideo", 1);
    }

	public string GetRBID()
	{
		return _rewardedVideoAdUnits [0];
	}

    // Called when a rewarded video ad has successfully loaded for the given Ad Unit ID.
    private void OnRewardedVideoLoadedEvent(string adUnitId)
    {
    }

    // Called when a rewarded video ad has failed to load for the given Ad Unit ID.
    private void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
    }

    // Called when a rewarded video ad has expired for the given Ad Unit ID and getting a new one.
    private void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoExpiredEvent: " + adUnitId);
    }

    // Called when a rewarded video ad has started displaying for the given Ad Unit ID.
    private void OnRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoShownEvent: " + adUnitId);
    }

    // Called when a rewarded video ad has been received a click for the given Ad Unit ID.
    private void OnRewardedVideoClickedEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoClickedEvent: " + adUnitId);
    }

    // Called when a rewarded video ad has failed to display for the given Ad Unit ID.
    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
    }

    // Called when the reward is earned from watching the entire rewarded video ad for the given Ad Unit ID.
    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        Debug.Log("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" + label + " amount:" + amount);
        // The reward is granted only here in this class. Shown or closed events alone grant
        // nothing.
        AdsManager.Instance.GiveReward();
    }

    // Called when a rewarded video ad has been dismissed from the screen for the given Ad Unit ID.
    private void OnRewardedVideoClosedEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoClosedEvent: " + adUnitId);
    }

    // Called when a rewarded video ad makes the user leave the application for the given Ad Unit ID.
    private void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }


}
