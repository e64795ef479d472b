/*
 * Computes and shows coins earned while the app was away. On pause and quit, the quit time is
 * saved to PlayerPrefs as a DateTime binary string. LoadWithDelay runs 2.5 seconds after start or
 * resume and only acts once the tutorial is finished. It measures the absence, works out how much
 * of it overlapped a saved double-production boost, refills empty cells and opens the panel.
 * DisplayPanel turns the minions' coin values into earnedCoins, which the reward effects pay out
 * and a rewarded video multiplies by coinsMultiplier.
 */
using System;
using Features;
using UnityEngine;
using UnityEngine.UI;

public class WelcomeBack : SingletonBehaviour<WelcomeBack>
{
    public GameObject Panel, CloseButton;

    public Text RewardEffectEarnedAmountText, RewardEffectTripleAmountText;

    public GameObject DoubledPanel;
    public Text DoubleTripleText2;

    public Text TimePeriodText;
    public Features.VideoNotAvailableBadge VideoNotAvailableBadge;

    public Text AdBoostTimeText;

    public Text TripleCoinsAmountText, CoinsAmountText;

    [SerializeField] private RewardEffect rewardEffect;
    [SerializeField] private RewardEffect tripleRewardEffect;

    /// <summary>
    /// The award amount. DisplayPanel sets it, OnVideoWatched multiplies it, and both reward
    /// effects read it.
    /// </summary>
    private Double earnedCoins;
    private int coinsMultiplier;

    /// <summary>
    /// Blocks repeated FillEmptyCells calls until ResetFillEmptyCellsFlag clears it three seconds
    /// later.
    /// </summary>
    private bool emptyCellsFilled;

    private void Start()
    {
        Invoke("LoadWithDelay", 2.5f);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveQuitTime();
        }
        else
        {
            Invoke("LoadWithDelay", 2.5f);
        }
    }
    private void OnApplicationQuit()
    {
        SaveQuitTime();
    }

    private void SaveQuitTime()
    {
        // Local time, which LoadWithDelay reads back with Convert.ToInt64 and DateTime.FromBinary.
        long quitTimeBinary = System.DateTime.Now.ToBinary();
        PlayerPrefs.SetString("QuitTime", quitTimeBinary.ToString());
    }

    private void LoadWithDelay()
    {
        if (TutorialManager.Instance.currentStep == TutorialStep.Finished)
        {
            string savedQuitTime = PlayerPrefs.GetString("QuitTime");
            if (!string.IsNullOrEmpty(savedQuitTime))
            {

                long quitTimeBinary = Convert.ToInt64(savedQuitTime);

                DateTime quitTime = DateTime.FromBinary(quitTimeBinary);
                TimeSpan timeDifference = DateTime.Now - quitTime;

                int timeLeftToEndDoubleProduction = 0;
                if (PlayerPrefs.HasKey("TimeToDoubleEffectEnd"))
                {
                    var doubleProdEndBinary = Convert.ToInt64(PlayerPrefs.GetString("TimeToDoubleEffectEnd"));

                    var doubleProdEnd = DateTime.FromBinary(doubleProdEndBinary);
                    var diff = quitTime - doubleProdEnd;

                    // A boost that ended before the quit counts as zero; otherwise the boost time
                    // left at quit is capped by the absence. For example, a boost ending 600 s
                    // after the quit with 400 s away gives 400.
                    if (quitTime > doubleProdEnd)
                    {
                        timeLeftToEndDoubleProduction = 0;
                    }
                    else if (diff.TotalSeconds <= 0)
                    {
                        timeLeftToEndDoubleProduction = Mathf.Abs((int)diff.TotalSeconds);
                        if (timeLeftToEndDoubleProduction > (int)timeDifference.TotalSeconds)
                        {
                            timeLeftToEndDoubleProduction = (int)timeDifference.TotalSeconds;
                        }
                    }
                }

                // Cells are refilled after more than 60 seconds away, but the panel only opens
                // after more than 180.
                if (timeDifference.TotalSeconds > 60)
                {
                    FillEmptyCells();
                }

                if (timeDifference.TotalSeconds > 180)
                {
                    DisplayPanel((int)timeDifference.TotalSeconds, timeLeftToEndDoubleProduction);
                }
            }
        }
    }

    private void FillEmptyCells()
    {
        if (!emptyCellsFilled)
        {
            emptyCellsFilled = true;
            Invoke("ResetFillEmptyCellsFlag", 3f);
            CratesManager.Instance.FillEmptyCells();
        }
    }

    private void ResetFillEmptyCellsFlag()
    {
        emptyCellsFilled = false;
    }

    private void DisplayPanel(int welcomeBackTimeSec, int doubleProdTimeSec)
    {
        Panel.SetActive(true);

        // Both texts show the uncapped times. Only the earnings below use the capped period, and
        // the boosted time within it.
        TimePeriodText.text = Utilities.NiceReadableDaysHoursMinutesSeconds(TimeSpan.FromSeconds(welcomeBackTimeSec));
        AdBoostTimeText.text = Utilities.NiceReadableDaysHoursMinutesSeconds(TimeSpan.FromSeconds(doubleProdTimeSec));

        // The gem offline-production upgrade caps the period. The boosted time is re-capped only
        // when that cap applies. For example, 10000 s away with a 7200 s cap and 8000 s boosted
        // gives 7200 and 7200.
        float tempMaxWelcomeBackTimeSec = Upgrades.UpgradesManager.Instance.Upgrades[9].GetComponent<Upgrades.For_Gems.OfflineProduction>().GetCurrentOfflinePeriod();
        if (welcomeBackTimeSec > tempMaxWelcomeBackTimeSec)
        {
            welcomeBackTimeSec = (int)tempMaxWelcomeBackTimeSec;
            doubleProdTimeSec = Mathf.Min(doubleProdTimeSec, welcomeBackTimeSec);
        }

        Panel.GetComponentInChildren<Animator>().SetTrigger("Open");

        int multiplier = Upgrades.UpgradesManager.Instance.Upgrades[5].GetComponent<Upgrades.For_Coins.OfflineProduction>().GetCurrentOfflineProductionMultiplier();

        // Halving here and doubling below cancel out, so the result is coin value times seconds
        // over 100 times the multiplier. For example, a value of 50 over 1000 s with multiplier 1
        // gives 25 × 10 = 250, then 500.
        double weaponProduceCPS = (WeaponProduceCPS() / 2) * welcomeBackTimeSec/100;

        earnedCoins = weaponProduceCPS * multiplier;

        earnedCoins *= 2;

        if (doubleProdTimeSec > 0)
        {
            float tempPercentage = (float)doubleProdTimeSec / (float)welcomeBackTimeSec;
            // The boost adds a quarter of the earnings, scaled by the boosted fraction of the
            // period. For example, 500 coins with 500 of 1000 s boosted adds 62.5, giving 562.5.
            double procentagePart = (earnedCoins * tempPercentage) / 4;
            
            if (earnedCoins > 0 && procentagePart > 0)
            {
                earnedCoins = earnedCoins + procentagePart;
            }
        }
        RewardEffectEarnedAmountText.text = Utilities.NiceCurrencyFormat(earnedCoins, 2);
        CoinsAmountText.text = Utilities.NiceCurrencyFormat(earnedCoins, 2);
        RewardEffectTripleAmountText.text = Utilities.NiceCurrencyFormat(earnedCoins * 3, 2);
        TripleCoinsAmountText.text = Utilities.NiceCurrencyFormat(earnedCoins * 3, 2);

        // This value drives the video reward. OnVideoWatched labels 2 as X2 and any other value as
        // X3.
        coinsMultiplier = GetComponent<WelcomeBackABTestEarnings>().GetCoinsMultiplier();

        SoundManager.Instance.PlaySound(Sounds.OpenGiftPanel);

        DeactivateGOWithDelay.Instance.OnClick_Activate(CloseButton);

        GetComponent<WelcomeBackABTestEarnings>().OnShowPanel();
    }

    private double WeaponProduceCPS()
    {
        double totalValue=0;

        // Sums GetProduceCoinsValue over every Minion object present in the scene at call time.
        Minion[] tempMinionArray = FindObjectsOfType<Minion>();

        for (int i = 0; i < tempMinionArray.Length; i++)
        {
            totalValue += tempMinionArray[i].GetProduceCoinsValue();
        }

        return totalValue;
    }

    public void OnClick_Double()
    {
        AdsManager.Instance.ShowRewardedVideo(VideoType.WelcomeBack);
    }

    public void OnVideoWatched()
    {
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_WelcomeBack);
        Panel.SetActive(false);
        DoubledPanel.SetActive(true);
        DoubleTripleText2.text = (coinsMultiplier == 2) ? "X2" : "X3";
        // Each call multiplies the stored amount again, and the triple effect then pays out that
        // multiplied value.
        earnedCoins *= coinsMultiplier;
        tripleRewardEffect.SetStartPositionAndDisplayCoinWithDelay(0.3f);
        SoundManager.Instance.PlaySound(Sounds.OpenPanel);

        GetComponent<WelcomeBackABTestEarnings>().OnVideoWatched();

        Facebook.FacebookAnalyticsManager.TrackEvent("rewarded_shown_offline");

        VideoNotAvailableBadge.CloseAnyPanelWithVideoButton();
    }

    public void OnClick_PlayCoinEffect()
    {
        rewardEffect.PlayRewardEffect(earnedCoins);
    }

    public void OnClick_PlayTripleCoinEffect()
    {
        tripleRewardEffect.PlayRewardEffect(earnedCoins);
    }
}
