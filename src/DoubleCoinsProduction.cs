/*
 * Runs a timed double coins production boost granted by rewarded videos. The video callback starts
 * or lengthens the boost, and its end time is saved in PlayerPrefs as a DateTime binary and
 * restored shortly after Start. While the boost runs, Update redraws the countdown texts and a
 * slider measured against 24 hours, hides the watch button near the cap, shows the extend offer as
 * the end nears, and ends the boost once time runs out. The button shine repeats only while no
 * boost is running.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DoubleCoinsProduction : SingletonBehaviour<DoubleCoinsProduction> {
    public Image TimerSliderImg;
    public Text TimerText;
    public GameObject DoubleProductionHUD;
    public GameObject WatchBtnGO;
    public GameObject ButtonShine;
    public Text BoostText;
    public GameObject AvatarEffectEnabled;
    public GameObject AvatarEffectDisabled;
    public Animator ButtonAnimator;
    public Features.VideoNotAvailableBadge VideoNotAvailableBadge;
    public Text Description;
    public Tickets.ExtendBonusForVideo extendBonusForVideo;

    DateTime timeToEffectEnd;
    /// <summary>
    /// The watch button shows only while fewer minutes than this remain. With the default 240 this
    /// is (1440 - 240) + 5 = 1205, so the button hides once another video would push the end more
    /// than 5 minutes past 24 hours.
    /// </summary>
    float timeToHideWatchButtonMin;
    bool isActivated;
    /// <summary>
    /// Minutes added per watched video. SetX2BoostLength overrides it.
    /// </summary>
    int boostDurationForOneVideoMin = 240;

    [Space (30)]
    [SerializeField] int minutes;

    void Start()
    {
        // Until the delayed Init runs, isActivated stays false and Update shows 00:00.
        Invoke("Init", 0.1f);
    }

    void Init()
    {
        timeToHideWatchButtonMin = (1440 - boostDurationForOneVideoMin) + 5;

        if (PlayerPrefs.HasKey("TimeToDoubleEffectEnd"))
        {
            // The stored value is the string form of DateTime.ToBinary, written by
            // DoubleProductionStart and ExtendBonus.
            long endTimeBinary = Convert.ToInt64(PlayerPrefs.GetString("TimeToDoubleEffectEnd"));
            timeToEffectEnd = DateTime.FromBinary(endTimeBinary);

            // An end time already in the past leaves isActivated false, so an expired boost does
            // not resume. As in DoubleProductionStart and End, the shine is off during the boost
            // and repeats once it has ended.
            if ((timeToEffectEnd - DateTime.Now).TotalSeconds > 0)
            {
                isActivated = true;
                AvatarEffectEnabled.SetActive(true);
                AvatarEffectDisabled.SetActive(false);

                StopBounceEffect();
            }
            else
            {
                StopBounceEffect();
                InvokeRepeating("StartBounceEffect", 5, 30f);
            }
        }        
    }

    void Update()
    {
        if (isActivated)
        {
            TimeSpan timeLeft = timeToEffectEnd - DateTime.Now;

            TimerText.text = timeLeft.NiceReadableHoursMinutes();

            BoostText.text = timeLeft.NiceReadableHoursMinutes();

            // This is the remaining share of a full day, e.g. 6 hours left gives 21600 / 86400 =
            // 0.25.
            TimerSliderImg.fillAmount = (float) timeLeft.TotalSeconds / 86400f;

            WatchBtnGO.SetActive(timeLeft.TotalMinutes < timeToHideWatchButtonMin);

            // The offer panel appears once the remaining seconds drop to the offer threshold, and
            // each frame it is given the whole seconds left.
            if (timeLeft.TotalSeconds <= extendBonusForVideo.SecondsLeftToDisplayOffer)
            {
                extendBonusForVideo.ShowPanel(Tickets.ExtendBonusForVideo.BonusType.DoubleCoinsProduction);
                extendBonusForVideo.DisplaySecondsLeft((int) timeLeft.TotalSeconds, Tickets.ExtendBonusForVideo.BonusType.DoubleCoinsProduction);
            }

            // A negative remainder ends the boost, which resets TimerText to 00:00 and restarts
            // the shine.
            if (timeLeft.TotalSeconds < 0)
            {
                DoubleProductionEnd();
            }

            if (timeLeft.TotalSeconds <= extendBonusForVideo.SecondsLeftToDisplayOffer)
            {
                extendBonusForVideo.ShowPanel(Tickets.ExtendBonusForVideo.BonusType.DoubleCoinsProduction);
            }
        }
        else
        {
            BoostText.text = "00:00";
        }
    }    

    public void OnClick_OpenHUD()
    {
        DoubleProductionHUD.SetActive(true);

        SoundManager.Instance.PlaySound(Sounds.OpenPanel);

        // With the default 240 minutes this reads 4 HOURS.
        Description.text = "<color=#ffa500ff>X2 COINS PRODUCTION</color> FOR " + TimeFormat(boostDurationForOneVideoMin);

        if (isActivated)
        {
            AvatarEffectEnabled.SetActive(true);
            AvatarEffectDisabled.SetActive(false);
        }
        else
        {
            AvatarEffectEnabled.SetActive(false);
            AvatarEffectDisabled.SetActive(true);
        }
    }

    /// <summary>
    /// Truncates hours to at most two decimals: 90 gives 1.5 HOURS, 100 gives 1.66 HOURS (40/60 =
    /// 0.6666667), 60 gives 1 HOUR, and anything under 60 gives the MINUTES form.
    /// </summary>
    string TimeFormat (int min)
    {
        int hours = min / 60;
        int minutes = min % 60;
        

        if (hours > 0)
        {
            if (hours == 1 && minutes == 0)
            {
                return "1 HOUR";
            }
            else if (minutes > 0)
            {
                float hourFraction = (float)minutes/60;
                // InvariantCulture keeps '.' as the decimal separator, so the Split finds the
                // fraction digits whatever the device locale.
                string fractionDigits = hourFraction.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.')[1];
                if (fractionDigits.Length > 1)
                {
                    return hours.ToString() + "." + fractionDigits[0] + fractionDigits[1] + " HOURS";
                }
                return hours.ToString() + "." + fractionDigits[0] + " HOURS";
            }
            else if (minutes == 0)
            {
                return hours.ToString() + " HOURS";
            }
        }
        else
        {
            return minutes.ToString() + " MINUTES";
        }

        throw new Exception("wrong minutes input");
    }

    public void OnClick_Watch()
    { 
        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        AdsManager.Instance.ShowRewardedVideo(VideoType.DoubleCoinsProduction);
    }

    /// <summary>
    /// The boost is started first so the hours bucket sent to analytics sees the new end time.
    /// </summary>
    public void VideoWatchedCallback()
    {
        DoubleProductionStart();
        CratesManager.Instance.FillEmptyCells();
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_DoubleCoinsProduction);
        SendHoursCountAnalyticsEvent();

        Facebook.FacebookAnalyticsManager.TrackEvent("rewarded_shown_boost");
        VideoNotAvailableBadge.CloseAnyPanelWithVideoButton();
    }

    /// <summary>
    /// Buckets the remaining time in two-hour steps: 3.5 hours sends Video_DoubleCoinsProduction4h,
    /// over 22 hours sends 24h, and zero or less sends the bare name.
    /// </summary>
    void SendHoursCountAnalyticsEvent()
    {
        TimeSpan timeLeft = timeToEffectEnd - DateTime.Now;
        string eventString = string.Empty;

        if (timeLeft.TotalHours > 0 && timeLeft.TotalHours <= 2)
        {
            eventString = "2h";
        }
        else if (timeLeft.TotalHours > 2 && timeLeft.TotalHours <= 4)
        {
            eventString = "4h";
        }        
        else if (timeLeft.TotalHours > 4 && timeLeft.TotalHours <= 6)
        {
            eventString = "6h";
        }        
        else if (timeLeft.TotalHours > 6 && timeLeft.TotalHours <= 8)
        {
            eventString = "8h";
        }        
        else if (timeLeft.TotalHours > 8 && timeLeft.TotalHours <= 10)
        {
            eventString = "10h";
        }        
        else if (timeLeft.TotalHours > 10 && timeLeft.TotalHours <= 12)
        {
            eventString = "12h";
        }        
        else if (timeLeft.TotalHours > 12 && timeLeft.TotalHours <= 14)
        {
            eventString = "14h";
        }        
        else if (timeLeft.TotalHours > 14 && timeLeft.TotalHours <= 16)
        {
            eventString = "16h";
        }        
        else if (timeLeft.TotalHours > 16 && timeLeft.TotalHours <= 18)
        {
            eventString = "18h";
        }        
        else if (timeLeft.TotalHours > 18 && timeLeft.TotalHours <= 20)
        {
            eventString = "20h";
        }        
        else if (timeLeft.TotalHours > 20 && timeLeft.TotalHours <= 22)
        {
            eventString = "22h";
        }        
        else if (timeLeft.TotalHours > 22)
        {
            eventString = "24h";
        }

        string fullEventStr = "Video_DoubleCoinsProduction" + eventString;
        AnalyticsManager.Instance.OnClick_SendEvent(fullEventStr);
    }

    /// <summary>
    /// A fresh boost runs for the per-video minutes from now. An active one is extended from its
    /// current end, but a result 24 or more hours ahead is clipped to exactly 24 hours from now:
    /// with 240 minutes, 22 hours left becomes 24, while 10 hours left becomes 14.
    /// </summary>
    void DoubleProductionStart()
    {
        if (!isActivated)
        {
            timeToEffectEnd = DateTime.Now.AddMinutes(boostDurationForOneVideoMin);
        }
        else
        {
            DateTime timeToCheck = timeToEffectEnd.AddMinutes(boostDurationForOneVideoMin);
            if ((timeToCheck - DateTime.Now).TotalHours >= 24)
            {
                timeToEffectEnd = DateTime.Now.AddHours(24);
            }
            else
            {
                timeToEffectEnd = timeToEffectEnd.AddMinutes(boostDurationForOneVideoMin);
            }
            
        }
        
        // Persisting here lets Init restore the boost after a restart.
        PlayerPrefs.SetString("TimeToDoubleEffectEnd", timeToEffectEnd.ToBinary().ToString());       

        isActivated = true;

        SoundManager.Instance.PlaySound(Sounds.DoubleProductionWatched);

        StopBounceEffect();
        AvatarEffectEnabled.SetActive(true);
        AvatarEffectDisabled.SetActive(false);
        // Stops the repeating shine scheduled by Init or DoubleProductionEnd.
        CancelInvoke("StartBounceEffect");
    }

    void DoubleProductionEnd()
    {
        isActivated = false;
        TimerText.text = "00:00";

        // The first shine comes after 5 seconds, then one every 30 seconds until the next start
        // cancels it.
        InvokeRepeating("StartBounceEffect", 5, 30f);

        AvatarEffectEnabled.SetActive(false);
        AvatarEffectDisabled.SetActive(true);
    }

    public bool IsActivated()
    {
        return isActivated;
    }   

    void StopBounceEffect()
    {
        ButtonShine.SetActive(false);
    }

    void StartBounceEffect()
    {
        ButtonAnimator.SetTrigger("Start");
        ButtonShine.SetActive(true);
    }

    public void SetX2BoostLength (int length)
    {
        boostDurationForOneVideoMin = length;
        timeToHideWatchButtonMin = (1440 - boostDurationForOneVideoMin) + 5;
    }

    [ContextMenu("Test_MinusHour")]
    public void Test_MinusHour()
    {
        timeToEffectEnd = timeToEffectEnd.AddHours(-1);
    }

    [ContextMenu("Test_MinusMin")]
    public void Test_MinusMin()
    {
        // Shifts the end by the inspector's minutes value; a negative value shortens the boost.
        timeToEffectEnd = timeToEffectEnd.AddMinutes(minutes);
    }

    /// <summary>
    /// Adds 10 minutes to the stored end and reactivates, without the 24-hour clip used in
    /// DoubleProductionStart.
    /// </summary>
    public void ExtendBonus ()
    {
        int extendLength = 10;
        timeToEffectEnd = timeToEffectEnd.AddMinutes(extendLength);
        PlayerPrefs.SetString("TimeToDoubleEffectEnd", timeToEffectEnd.ToBinary().ToString());
        isActivated = true;
    }
}
