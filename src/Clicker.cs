/*
 * Runs the automatic crate drop: a countdown fills a slider image, and each time it runs out a
 * minion spawns in a random free map cell. The period starts at 8 seconds and is shortened by the
 * faster-boxes upgrade level, halved while the faster-drop ticket is active, reset on prestige and
 * forced to 2 seconds by the bot. When the map has no free cell, the countdown stops with the
 * slider full until StartTimer is called again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Clicker : SingletonBehaviour<Clicker>
{
    public Image SliderImg;

    [SerializeField] private Sprite orangeSliderSpr;
    [SerializeField] private Sprite greenSliderSpr;

    [SerializeField] private GameObject x2Text;
    [SerializeField] private Tickets.FasterWeaponDrop fasterWeaponDropTicket;

    /// <summary> Is activated time before... </summary>
    private bool _isActivated;
    
    /// <summary>
    /// This is the time left in the current countdown, in seconds.
    /// </summary>
    private float _currTimer = 8f;
    /// <summary>
    /// This is the full length of one countdown. Every method that changes the drop rate writes it.
    /// </summary>
    private float _destinationSeconds = 8f;
    
    /// <summary>
    /// This records whether the ticket is active, so DecreaseTimer can apply the halving again when
    /// the upgrade level changes.
    /// </summary>
    private bool fasterTicketActivated;

    /// <summary>
    /// The default index 257 appears as 258 on a cell badge, because DisplayNumber shows index + 1.
    /// </summary>
    [SerializeField] private int testIndexToMinionSpawn = 257;

    #region metodsf
    
    /// <summary>
    /// If the timer is already running, this does nothing, so repeated calls do not restart a
    /// countdown in progress.
    /// </summary>
    public void StartTimer()
    {
        // If timer was not activated yet then we activate it
        if (!_isActivated)
        {
            _currTimer = _destinationSeconds;

            // Start countdown timer
            _isActivated = true;
        }
    }

    private void StopTimer()
    {
        _isActivated = false;
    }

    /// <summary> Countdown timer </summary>
    private void Update()
    {
        if (_isActivated)
        {
            if (_currTimer > 0)
            {
                _currTimer -= Time.deltaTime;
                // The fill rises from 0 to 1 as time runs out. For example, with an 8-second
                // period and 6 seconds left, the fill is 0.25.
                SliderImg.fillAmount = 1f - _currTimer / _destinationSeconds;
            }

            if (_currTimer <= 0)
            {
                // With no free cell, the countdown stops and the slider stays full. The code below
                // still resets the timer and runs the tutorial hook.
                if (!Map.Instance.IsFreeCellAvailable())
                {
                    StopTimer();
                    SliderImg.fillAmount = 1f;
                }
                
                if (TutorialManager.Instance.currentStep == TutorialStep.RepeatedlyTapDoDrop)
                {
                    TutorialManager.Instance.OnDropCrateWithTaps();
                }
                
                // The reload happens on every expiry, so a stopped timer restarts from a full
                // period when StartTimer is called.
                _currTimer = _destinationSeconds;
                
                // If there is free cell on the Map then dropping items going on
                if (Map.Instance.IsFreeCellAvailable())
                {
                    // Спавн оружия уровня boxTierBet если upgradesManager.upgrades[1] активен
                    int minionIndex = Upgrades.UpgradesManager.Instance.
                        Upgrades[1].GetComponent<Upgrades.BetterBoxes>().GetMinionIndex();

                    // Спавн оружия в случайную свободную ячейку карты
                    MinionsManager.Instance.SpawnMinionExecute(
                        Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>(),
                        null,  minionIndex,0.25f);
                    
                    GameObject go = Instantiate(CratesManager.Instance.FusionPrefab);
                    go.transform.SetParent(transform.parent);
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
                    
                    SoundManager.Instance.PlaySound(Sounds.BoxOpen);
                }
            }
        }
    }

    /// <summary> Уменьшение времени появления предметов </summary>
    public void DecreaseTimer(int fasterBoxesLevel)
    {
        // Обновляем таймер, чтобы он не учитывал старые значения settinguUpgrades.FasterBoxes
        _destinationSeconds = 8f;
        // Сокращаем время между спавнами
        for (int i = 0; i <= fasterBoxesLevel; i++)
        {
            // The loop runs level + 1 times, so level 0 gives 7.9 seconds and level 3 gives 8 −
            // 0.4 = 7.6 seconds.
            _destinationSeconds -= 0.1f;
        }

        // Если была куплена опция 2x tickets, то дропаем быстрее в два раза
        if (fasterTicketActivated)
        {
            // For example, 7.6 seconds becomes 3.8 seconds while the ticket is active.
            _destinationSeconds = _destinationSeconds / 2;
        }
    }

    /// <summary>
    /// Only the period is halved here. The current countdown keeps running from its remaining time.
    /// </summary>
    public void OnFasterWeaponDropTicketActivate()
    {
        fasterTicketActivated = true;
        _destinationSeconds /= 2;
        
        SliderImg.sprite = greenSliderSpr;
        
        x2Text.SetActive(true);
    }
    
    public void OnFasterWeaponDropTicketEffectEnds()
    {
        fasterTicketActivated = false;
        // The period is recomputed from upgrade slot 0's level after the flag is cleared, which
        // removes the halving.
        DecreaseTimer(Upgrades.UpgradesManager.Instance.Upgrades[0].CurrentLevel);
        
        SliderImg.sprite = orangeSliderSpr;
        
        x2Text.SetActive(false);
    }

    public void ResetTimerAfterPrestige()
    {
        // The period is reset to a fixed 4 or 8 seconds, ignoring any upgrade level, and the
        // countdown restarts even if it was already running.
        _destinationSeconds = fasterWeaponDropTicket.IsActivated() ? 4 : 8;
        
        _currTimer = _destinationSeconds;
            
        // Start countdown timer
        _isActivated = true;
    }

    /// <summary>
    /// This holds until a later call to DecreaseTimer, a ticket handler or the prestige reset
    /// writes the period again.
    /// </summary>
    public void DropWeaponFasterFromBot()
    {
        _destinationSeconds = 2;
    }

    /// Debug methods
    #region DEBUG_METHODS

    [ContextMenu("Test_SpawnLvl258Weapon")]
    public void Test_SpawnLvl258Weapon()
    {
        // This debug spawn follows the crate flow but uses a fixed index. After the tutorial, it
        // adds one tier when the extra-tier upgrade in slot 4 allows it.
        if (Map.Instance.IsFreeCellAvailable())
        {
            int index = testIndexToMinionSpawn;

            if (TutorialManager.Instance.currentStep == TutorialStep.Finished)
            {
                Upgrades.ExtraTierBox et = Upgrades.UpgradesManager.Instance.
                    Upgrades[4].GetComponent<Upgrades.ExtraTierBox>();

                if (et.CanSpawnExtraTierBox())
                {
                    index++;
                }
            }

            MinionsManager.Instance.SpawnMinionExecute
            (
                Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>(),
                null, index, 0.25f
            );

            GameObject go = Instantiate(CratesManager.Instance.FusionPrefab);
            go.transform.SetParent(transform.parent);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
            
            SoundManager.Instance.PlaySound(Sounds.BoxOpen);
            
            Achievements.Instance.Increase(AchievementsEnum.Unpacker);
            
            // The name is read at the final index, including the extra tier if one was added.
            print(MinionsManager.Instance.Names[index]);
        }

         #endregion
    }
    
    #endregion
}
