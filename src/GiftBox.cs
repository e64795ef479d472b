/*
 * Runs a free gift box on a repeating countdown. Once the player passes level 5, a timer whose
 * length depends on the saved gift level counts down in Update, and at zero the shop gift button
 * switches to its free state. Claiming drops a gift prefab into a random free map cell, restarts
 * the countdown and raises the gift level, which is capped at 2. FeatureActivated gates every
 * path.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftBox : SingletonBehaviour<GiftBox> {

    public Text MysteryBoxTitleText;
    public GameObject UnlockAtLevelTextGO;
    public Image GiftImg;
    public GameObject ButtonGO;
    public GameObject ButtonFreeGO;
    public GameObject ButtonTimerGO;
    public Text TimerText;
    public GameObject GiftPrefab;
    public GameObject SuccessGiftPanel;


    public bool FeatureActivated;

    /// <summary>
    /// _activated is true while a countdown runs; _currTimer holds the seconds left and reads zero
    /// before the first countdown starts.
    /// </summary>
    bool _activated;
    float _currTimer;
    int _giftLevel;
    float _timer = 180f;
   

    void Start()
    {
        if (FeatureActivated)
        {
            // A missing key gives level 0, the shortest wait.
            _giftLevel = PlayerPrefs.GetInt("GiftLevel");
            StartIfAvailable();
        }
    }

    public void StartIfAvailable()
    {
        // Only above player level 5 (LevelsManager; LevelSystem's level is never raised).
        // StartTimer ignores repeat calls while a countdown runs.
        if (FeatureActivated && Levels.LevelsManager.Instance.GetCurrentLevel() > 5)
        {
            StartTimer();
        }
    }

    void StartTimer()
    {
        if (_activated == false && FeatureActivated)
        {
            _activated = true;
            _currTimer = Timer();
        }
    }

    void Update()
    {
        if (_activated && FeatureActivated)
        {
            // When the countdown ends, the button shows as free and _activated clears, so a later
            // StartIfAvailable can start a new countdown.
            if (_currTimer > 0f)
            {
                _currTimer -= Time.deltaTime;
                TimerText.text = Utilities.FloatToTime(_currTimer, "#0:00");
            }
            else 
            {
                GiftAvailable();
                _activated = false;
            }
        }
    }

    void GiftAvailable()
    {
        UnlockAtLevelTextGO.SetActive(false);
        GiftImg.color = Color.white;
        ButtonGO.SetActive(true);
        ButtonFreeGO.SetActive(true);
        ButtonTimerGO.SetActive(false);        
    }

    void GiftNotAvailable()
    {
        UnlockAtLevelTextGO.SetActive(false);
        GiftImg.color = Color.white;
        ButtonGO.SetActive(true);
        ButtonFreeGO.SetActive(false);
        ButtonTimerGO.SetActive(true);       
    }

    public void OnShopOpen()
    {
        // Locked up to level 5 as in StartIfAvailable: the timer has not run yet there, and its
        // zero would read as a free gift.
        if (FeatureActivated && MinionsManager.Instance.LastUnlockedMinion > 4 && Levels.LevelsManager.Instance.GetCurrentLevel() > 5)
        {
            // The shop buttons also need more than four unlocked minions; otherwise the gift UI is
            // left unchanged.
            if (_currTimer > 0f)
            {
                GiftNotAvailable();
            }
            else if (_currTimer <= 0f)
            {
                GiftAvailable();
            }
        }
    }

    public void OnClick_GetGift()
    {
        // A claim works only once the countdown is at zero. With no free map cell nothing drops
        // and only the panel sound plays, twice.
        if (_currTimer <= 0f)
        {
            if (Map.Instance.IsFreeCellAvailable())
            {
                DropGift();

                SoundManager.Instance.PlaySound(Sounds.GotGift);
            }
            else
            {
                SoundManager.Instance.PlaySound(Sounds.OpenPanel);
                SoundManager.Instance.PlaySound(Sounds.OpenPanel);
            }
        }
    }

    void DropGift()
    {
        var go = Instantiate(GiftPrefab);
        var freeCellTransform = Map.Instance.GetRndFreeCellTransform();
        go.transform.SetParent(freeCellTransform);
        freeCellTransform.GetComponent<Cell>().IsEmpty = false;

        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 10f);
        // Scaled the same way as a crate for LevelSystem's current level.
        go.transform.localScale = new Vector2(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel));

        SuccessGiftPanel.SetActive(true);

        _activated = true;
        // Timer reads the level before the increment below, so successive claims restart with
        // waits of 90, 120, then 180 seconds.
        _currTimer = Timer();
        GiftNotAvailable();

        _giftLevel += 1;
        if (_giftLevel > 2)
        {
            _giftLevel = 2;
        }

        PlayerPrefs.SetInt("GiftLevel", _giftLevel);

        SoundManager.Instance.PlaySound(Sounds.DropBox);
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_GiftBox);
    }

    /// <summary>
    /// Seconds to wait for each gift level. Any other stored value gives 0, which makes the gift
    /// free at once.
    /// </summary>
    int Timer()
    {
        switch (_giftLevel)
        {
            case 0:
                return 90;                
            case 1:
                return 120;                
            case 2:
                return 180;                
            default:
                return 0;
        }        
    }
}
