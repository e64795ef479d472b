/*
 * Paces interstitial ads. A countdown of duration seconds must run out before closing a level-up
 * or upgrades panel can show an ad, and then only if RemoveAds is unset and an ad has loaded. Load
 * state arrives from MyMopubManager callbacks. Showing an ad or watching any video restarts the
 * countdown. After the first interstitial, the bundle button keeps the remove-ads sprite.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Facebook;

public class InterstitialsManager : MonoBehaviour
{
	[SerializeField] private MyMopubManager myMopubManager;
    [SerializeField] private Image bundleButton;
    [SerializeField] private Sprite removeAdsButtonSpr;

    public float duration = 300;
    public float firstTimeDelay = 120;
    public int firstTimeLevelUp = 3;

	private float currTimer;
    private bool readyToShow;
    private bool isInterstitialLoaded;

    public bool interstitials_level_up = true;
    public bool interstitials_upgrade = true;

    void Start ()
	{
        // The first ad also waits a full duration from scene start.
        currTimer = duration;
        Invoke("LoadInterstitial", 5f);

        if (PlayerPrefs.GetInt("InterstitialWasShown") == 1)
        {
            bundleButton.sprite = removeAdsButtonSpr;
        }
	}

    public void OnClick_ClosePanel()
    {
        if (readyToShow && PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            // When the countdown is done but no ad has loaded, nothing shows and readyToShow stays
            // true, so the next panel close tries again.
            if (isInterstitialLoaded)
            {
                print("show interstitial");
                myMopubManager.ShowInterstitial();
                FacebookAnalyticsManager.TrackEvent("ad_shown_interstitial");
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Interstitial_Ad);
                isInterstitialLoaded = false;
                currTimer = duration;
                bundleButton.sprite = removeAdsButtonSpr;
                PlayerPrefs.SetInt("InterstitialWasShown", 1);
                readyToShow = false;
            }

            // Requests an ad now and again 3 seconds later, whether or not one was just shown.
            LoadInterstitial();
            Invoke("LoadInterstitial", 3);
        }
    }

    void LoadInterstitial ()
    {
        myMopubManager.LoadInterstitial();
    }
	
	void Update ()
	{
        // The countdown stops once readyToShow is set and restarts only after a show or a watched
        // video clears it.
        if (!readyToShow)
        {
            if (currTimer > 0)
            {
                currTimer -= Time.deltaTime;
            }
            else
            {
                readyToShow = true;
            }
        }
        
    }

    public void ResetTimer ()
    {
        currTimer = duration;
    }

    /// <summary>
    /// A rewarded video counts as an ad, so the next interstitial waits a full duration after it.
    /// </summary>
    public void OnAnyVideoWatched ()
    {
        currTimer = duration;
        readyToShow = false;
    }

    public void OnInterstitialLoaded ()
    {
        isInterstitialLoaded = true;
    }

    public bool IsInterstitialLoaded ()
    {
        return isInterstitialLoaded;
    }

    public void OnInterstitialShown ()
    {
        isInterstitialLoaded = false;
    }

    public void Test_DecreaseTimer()
    {
        currTimer = 10;
    }

    public void OnClick_CloseLevelUpPanel()
    {
        if (interstitials_level_up)
        {
            OnClick_ClosePanel();
        }
    }

    public void OnClick_CloseUpgradesPanel ()
    {
        if (interstitials_upgrade)
        {
            OnClick_ClosePanel();
        }        
    }

    private IEnumerator checkInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }
}
