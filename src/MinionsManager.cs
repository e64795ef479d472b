/*
 * Spawns weapon units into grid cells, tracks their coin output, handles merges, and runs the
 * new-weapon discovery screen along with its follow-up rewards. SpawnMinionExecute starts the
 * SpawnMinion coroutine, which may raise the tier. Unless a save is being restored, it also starts
 * a roll for a second unit in a random free cell. OnMinionMerged adjusts the per-second income
 * and, when the result tier passes LastUnlockedMinion, starts StartDiscoveredEffect. That screen
 * closes through OnClick_NewMinionDiscovered, which is reached by a tap, the hide toggle, a skip
 * or a five-second timer, and a repeating two-second call makes every tracked unit produce coins.
 */
using DG.Tweening;
using Engine;
using Facebook;
using GameEvents.WeaponBox;
using Prestige;
using Upgrades;
using Purchase;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class MinionsManager : SingletonBehaviour<MinionsManager>
{

    /// <summary>
    /// Instantiated once per spawned weapon; SpawnMinion expects it to carry Minion, Image and
    /// RectTransform components.
    /// </summary>
    public GameObject MinionPrefab;
    /// <summary>
    /// Every unit spawned here is appended and nothing in this class removes entries, which is why
    /// ProduceCoins checks each one for null.
    /// </summary>
    public List<Minion> Minions;
    /// <summary>
    /// Indexed by tier: SpawnMinion and the discovery screen read Sprites[index], and the
    /// extra-tier roll never pushes index onto the last entry's successor.
    /// </summary>
    public List<Sprite> Sprites;
    /// <summary>
    /// Index of the highest tier reached so far; a merge whose result tier exceeds it counts as a
    /// discovery and raises it to that tier.
    /// </summary>
    public int LastUnlockedMinion;
    /// <summary>
    /// Display names indexed by tier, like Sprites, so Names needs at least LastUnlockedMinion + 1
    /// entries when the discovery screen opens.
    /// </summary>
    public List<string> Names;

    [Header("New minion discovered")]
    public GameObject NewMinionDiscGO;
    public Animator TitleAnim;
    public Animator RaysAnim;
    public Animator MediumCircleAnim;
    public Animator SmallSircleAnim;
    public Animator MinionAnim;
    public Animator NameAnim;
    public Animator TapToContinueAnim;

    [SerializeField] private SharingBoxSpawner sharingBoxSpawner;
    [SerializeField] private RateMeBoxSpawner rateMeBoxSpawner;
    [SerializeField] private GoldPrestige goldPrestige;
    [SerializeField] private MinionsCollection.MinionsCollection minionsCollection;
    [SerializeField] private Tickets.Tickets tickets;
    [SerializeField] private GameObject hideKnowsWeapon;
    [SerializeField] private GameObject knownWeaponCheckbox;

    [SerializeField] private GameObject discoveredCloseButton;
    [SerializeField] private GameEvents.BoxesSpawner boxesSpawner;
    [SerializeField] private Purchase.SpecialOffer specialOffer;
    [SerializeField] private DailyReward.DailyReward dailyReward;
    [SerializeField] private Features.FreeCoinsWithTimer.FreeCoinsWithTimer freeCoinsWithTimer;

    /// <summary>
    /// Cleared while a discovery screen is running, so a discovery that arrives meanwhile shows no
    /// screen of its own.
    /// </summary>
    private bool _canStartDiscoveredEffect = true;

    private bool _newMinionDiscoveredActivated;

    private Upgrades.For_Coins.MoreGems moreGemsUpgrade;

    /// <summary>
    /// Gate for OnClick_NewMinionDiscovered; it is set when the tap prompt appears, when the screen
    /// is skipped, or by the hide toggle, and cleared on dismissal.
    /// </summary>
    private bool _canTapToContinue;

    /// <summary>
    /// Debounce for the hide-known-weapon button, restored four seconds after each accepted click.
    /// </summary>
    private bool canClickHideKnownWeapon = true;

    /// <summary>
    /// Base list of 101 names; the fill helpers copy it into Names, and all but the first renumber
    /// it for further blocks of tiers.
    /// </summary>
    private string[] namesArray =
    {
               "1. Cold Cobra",
                "2. Revolver",
                "3. 044 Magnum",
                "4. Silent Shot",
                "5. Machine Gun",
                "6. Pump Gun",
                "7. M16",
                "8. Uzzi",
                "9. Single Boom",
                "10. Storm Gun",
                "11. Tactical Shot Gun",
                "12. Boom Launcher",
                "13. M4",
                "14. Thermal Sight Gun",
                "15. Ak-47",
                "16. FAS",
                "17. Sniper Rifle",
                "18. White Sight Rifle",
                "19. Russian Rifle Shot",
                "20. Minigun",
                "21. Heavy Machine Gun",
                "22. Rocket Launcher",
                "23. Doom Bringer",
                "24. Baretta",
                "25. AKM 7",
                "26. Power Gun",
                "27. Grenade Gun",
                "28. Snake Machine",
                "29. Destroyer",
                "30. Plasm Gun",
                "31. Killergun",
                "32. Beam Cooler",
                "33. Bullet Thucker",
                "34. Pumpkin Palooza",
                "35. SMG 3000",
                "36. String Sniper",
                "37. Green Grande",
                "38. Srurmgewehr",
                "39. Grease Gun",
                "40. Tomy Gun",
                "41. Mosin Nagant",
                "42. Shell Breaker",
                "43. Burst Buster",
                "44. M1 Carbine",
                "45. Ausf E",
                "46. AVS-36",
                "47. Double Barrel",
                "48. Magnum Basher",
                "49. Thompson M1",
                "50. Triple Action",
                "51. Amber Gun",
                "52. Aqua Marine",
                "53. Beam Driller",
                "54. Black Mamba",
                "55. Bumble Bomber",
                "56. Ember Gund",
                "57. Frost Cannon",
                "58. Green Assault",
                "59. Hornet Boomer",
                "60. Hulk Buster",
                "61. Neon Zapper",
                "62. Poison Nova",
                "63. Red Assault",
                "64. Red Flanker",
                "65. Slime Bomber",
                "66. Arma Gedon",
                "67. Bamboo Zooka",
                "68. Blue Spada",
                "69. Boom Lagoon",
                "70. Clamp Buster",
                "71. Cog Flanker",
                "72. Dragon Dogma",
                "73. Drill Panzer",
                "74. Ever Green",
                "75. Ex Battalion",
                "76. Ex Nova",
                "77. Frost Grappler",
                "78. Galax Maniac",
                "79. Glooming Emerald",
                "80. Grim Gunner",
                "81. Hornet boomer",
                "82. Hornet Strella",
                "83. Hydro Pump",
                "84. Kaiju Explosion",
                "85. Kraken Bomber",
                "86. Lava Explodia",
                "87. Mino Buster",
                "88. Predator Buster",
                "89. Raging Horn",
                "90. Raoring Tiger",
                "91. Seering Manta",
                "92. Skelletor X",
                "93. Solaire Shard",
                "94. Star Conda",
                "95. Symbiote Gunner",
                "96. Tenta Gamera",
                "97. Tera Toise",
                "98. Terra Forza",
                "99. Tri Gun",
                "100. Xeno Gunner",
                "101. Yellow Grande",
    };

    void Start()
    {
        // Caches the gem upgrade that TrySpawnRandomGem rolls on every merge; it assumes slot 2 of
        // the upgrades list holds MoreGems.
        moreGemsUpgrade = UpgradesManager.Instance.Upgrades[2].GetComponent<Upgrades.For_Coins.MoreGems>();
        // Every tracked unit produces coins every two seconds, starting two seconds after Start.
        InvokeRepeating("ProduceCoins", 2, 2);
    }

    /// <summary>
    /// onStart marks weapons restored from a save, which skip the extra-tier roll and the
    /// doubled-box roll; the second coroutine only spawns when its own checks pass.
    /// </summary>
    public void SpawnMinionExecute(Cell cell, Transform cellTransform, int index, float delay, bool onStart = false)
    {
        // Spawn minion can't be called from Start of Cell script because cell must be reallyEmpty
        if (!cell.IsReallyEmpty())
        {
            return;
        }

        // The second coroutine is started in the same frame, but it waits 0.1 s, and by then the
        // first spawn has already marked its cell not empty.
        StartCoroutine(SpawnMinion(cell, cellTransform, index, delay, onStart));
        if (!onStart)
        {
            StartCoroutine(SpawnSecondMinionIfAvailable(index, delay));
        }
    }

    IEnumerator SpawnMinion(Cell crateCell, Transform cellTransform, int index, float delay, bool onStart = false)
    {
        if (crateCell != null)
        {
            // Claimed before the first yield so that the cell counts as taken during the delay,
            // while no unit is attached yet.
            crateCell.IsEmpty = false;
        }

        // The extra-tier roll only happens after the tutorial, outside save restores, and below
        // the top tier; with 10 sprites, index 8 can become 9 but index 9 stays 9.
        if (TutorialManager.Instance.currentStep == TutorialStep.Finished && !onStart && index < Sprites.Count - 1)
        {
            var extraTierBoxUpgrade = UpgradesManager.Instance.Upgrades[4].GetComponent<ExtraTierBox>();
            if (extraTierBoxUpgrade.CanSpawnExtraTierBox())
            {
                index++;
            }
        }

        // Everything below runs after the delay, so the tutorial step and the level used for
        // scaling are read at that later moment.
        yield return new WaitForSeconds(delay);
        GameObject minionGO = Instantiate(MinionPrefab);
        Minion minion = minionGO.GetComponent<Minion>();
        Minions.Add(minion);

        if (TutorialManager.Instance.currentStep == TutorialStep.TapToOpenCrates)
        {
            TutorialManager.Instance.OnFirstCrateUnlock();
            minion.CanDrag = false;
        }
        else if (TutorialManager.Instance.currentStep == TutorialStep.LetsDoItAgain && crateCell.CellIndex == 2)
        {
            TutorialManager.Instance.OnSecondCrateUnlock();
            minion.CanDrag = false;
        }

        // Index 0 leaves the prefab's own Index and sprite untouched; higher tiers overwrite both.
        if (index > 0)
        {
            minion.Index = index;
            minionGO.GetComponent<Image>().sprite = Sprites[index];
        }

        // Each unit adds its tier's per-second income on spawn; OnMinionMerged later removes it
        // again.
        GameManager.Instance.AddCoinsSec(GameMath.GetCoinsAmountMinionProduce(index));

        Cell cell = null;
        if (crateCell != null)
        {
            minionGO.transform.SetParent(crateCell.transform);
            cell = crateCell;
        }
        // When both arguments are given, as LoadMinionsOnStart and the double-box spawn do, the
        // transform wins and the cell is re-read from it.
        if (cellTransform != null)
        {
            minionGO.transform.SetParent(cellTransform.transform);
            cell = cellTransform.GetComponent<Cell>();
        }
        cell.IsEmpty = false;
        cell.DisplayNumber(minion.Index);
        // Starts 60 units above the cell's anchor and tweens down to 20 over half a second, so the
        // unit drops into place.
        minionGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
        minionGO.transform.localScale = new Vector3(
            MapSettings.Instance.GetMinionScale(LevelSystem.Instance.CurrentLevel),
            MapSettings.Instance.GetMinionScale(LevelSystem.Instance.CurrentLevel), 1);
        minionGO.GetComponent<Minion>().SetCell(cell);
        minionGO.GetComponent<RectTransform>().DOAnchorPosY(20, 0.5f, false);
        minion.PlayBounceAnimation();
        // Placed second among the cell's children, which sets its draw order against the cell's
        // other children.
        minion.transform.SetSiblingIndex(1);
        // Produces once immediately instead of waiting for the next two-second tick.
        minion.ProduceCoins();
    }

    IEnumerator SpawnSecondMinionIfAvailable(int minionIndex, float delay)
    {
        // Short wait so that the free-cell check sees the first unit's cell as already occupied.
        yield return new WaitForSeconds(0.1f);

        var freeCellAvailable = Map.Instance.IsFreeCellAvailable();

        if (freeCellAvailable
            && TutorialManager.Instance.currentStep == TutorialStep.Finished
            && UpgradesManager.Instance.Upgrades[3].GetComponent<DoubledBoxes>().CanSpawnDoubleBox())
        {
            Cell cell = Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>();
            // Calls SpawnMinion directly with the same tier and delay, so the copy gets its own
            // extra-tier roll but can never trigger a third spawn.
            StartCoroutine(SpawnMinion(cell, cell.transform, minionIndex, delay));
            WeaponBoxManager.Instance.IncreaseSpawnedWeaponCounterFromDoubleBox();
        }
    }

    /// <summary>
    /// m is the unit that survives the merge and still carries the old tier in Index; the caller is
    /// expected to raise it afterwards.
    /// </summary>
    public void OnMinionMerged(Minion m)
    {
        if (m != null)
        {
            // Equivalent to m.Index + 1 > LastUnlockedMinion: with LastUnlockedMinion at 4,
            // merging two tier-4 units yields tier 5, which is new.
            if (m.Index > LastUnlockedMinion - 1)
            {
                NewMinionDiscovered(m);
            }

            // Two tier-N units are replaced by one tier-N+1 unit, so the old tier's income is
            // removed twice and the next tier's is added once.
            GameManager.Instance.AddCoinsSec(-GameMath.GetCoinsAmountMinionProduce(m.Index));
            GameManager.Instance.AddCoinsSec(-GameMath.GetCoinsAmountMinionProduce(m.Index));
            GameManager.Instance.AddCoinsSec(GameMath.GetCoinsAmountMinionProduce(m.Index + 1));

            Clicker.Instance.StartTimer();

            if (m.Index == 2 && TutorialManager.Instance.currentStep == TutorialStep.WaitingBeforeShop)
            {
                TutorialManager.Instance.DisplayShopMessage();
            }

            // Shows the result tier number on the cell before the unit's own index has been
            // raised.
            m.transform.parent.GetComponent<Cell>().DisplayNumber(m.Index + 1);
            SoundManager.Instance.PlaySound(Sounds.MinionMerge);

            m.PlayBounceAnimation();
            TrySpawnRandomGem(m);
            MinionsCollection.ItemsCollection.Instance.TrySpawnWExp(m);
            Achievements.Instance.Increase(AchievementsEnum.NoviceMerger);

            m.transform.SetSiblingIndex(1);
        }
        else
        {
            print("MINION NULL!!!");
        }
    }

    void TrySpawnRandomGem(Minion m)
    {
        // The gem is credited at once; the instantiated object is only a visual that flies to the
        // gem counter.
        if (moreGemsUpgrade.CanSpawnRandomGem())
        {
            GameObject gem = Instantiate(moreGemsUpgrade.GemPrefab);
            gem.transform.SetParent(m.GetCell().transform);
            gem.GetComponent<RectTransform>().anchoredPosition = new Vector3(50, 75);
            gem.GetComponent<CoinsProduce>().DisplayProduceCoins("1");
            gem.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            // The flight lasts 1.2 s, matching the Destroy delay below, so the object vanishes
            // when it reaches the counter.
            gem.transform.DOMove(UIManager.Instance.TotalGemsGO.transform.position, 1.2f);

            GameManager.Instance.AddGems(1);
            SoundManager.Instance.PlaySound(Sounds.CoinProduce);
            Destroy(gem, 1.2f);
        }
    }

    private void NewMinionDiscovered(Minion m)
    {
        // Set before the effect starts because StartDiscoveredEffect reads the sprite and name at
        // this index.
        LastUnlockedMinion = m.Index + 1;
        Achievements.Instance.Increase(AchievementsEnum.MergeExplorer);
        TutorialManager.Instance.stepsGO[3].SetActive(false);
        StartCoroutine(StartDiscoveredEffect());
    }

    IEnumerator StartDiscoveredEffect()
    {
        // If a screen is already running, this discovery updates LastUnlockedMinion but shows no
        // screen and runs none of the dismiss rewards.
        if (_canStartDiscoveredEffect)
        {
            _canStartDiscoveredEffect = false;

            SoundManager.Instance.PlaySound(Sounds.NewMinionDiscovered);

            _newMinionDiscoveredActivated = true;

            // The screen is skipped, and the dismiss logic runs straight away, only when the player
            // chose to hide known weapons and this tier is not above the highest ever reached. The
            // same test gates the tap prompt and the closing animations.
            if (PlayerPrefs.GetInt("HideKnownWeapon") == 0 ||
                PlayerPrefs.GetInt("HighestMinionLevelEvenReached") < LastUnlockedMinion)
            {
                NewMinionDiscGO.SetActive(true);

                TitleAnim.SetTrigger("Start");


                MinionAnim.GetComponent<Image>().sprite = Sprites[LastUnlockedMinion];
                MinionAnim.SetTrigger("Start");

                NameAnim.GetComponentInChildren<Text>().text = Names[LastUnlockedMinion];
                NameAnim.SetTrigger("Start");

                RaysAnim.SetTrigger("Forward");
                MediumCircleAnim.SetTrigger("Medium");
                SmallSircleAnim.SetTrigger("Forward");

                TapToContinueAnim.gameObject.SetActive(false);

                // The hide-known-weapon button is only touched for players with gold; otherwise it
                // keeps whatever state it already had.
                if (GameManager.Instance.TotalGold > 0)
                {
                    if (PlayerPrefs.GetInt("HideKnownWeapon") == 0)
                    {
                        hideKnowsWeapon.SetActive(true);
                    }
                    else
                    {
                        hideKnowsWeapon.SetActive(false);
                    }
                }

                // Reports the level event only for a tier above the stored highest; this class
                // never writes that key.
                if (LastUnlockedMinion > PlayerPrefs.GetInt("HighestMinionLevelEvenReached"))
                {
                    FacebookAnalyticsManager.TrackEvent("level_achieved");
                }
            }
            else
            {
                _canTapToContinue = true;
                // The skip path runs all the dismiss logic immediately, before the 1.5 s wait
                // below.
                OnClick_NewMinionDiscovered();
            }

            // The tap prompt and close button appear only after the intro animations have had 1.5
            // s to play.
            yield return new WaitForSeconds(1.5f);

            if (PlayerPrefs.GetInt("HideKnownWeapon") == 0 ||
                PlayerPrefs.GetInt("HighestMinionLevelEvenReached") < LastUnlockedMinion)
            {
                TapToContinueAnim.gameObject.SetActive(true);
                TapToContinueAnim.SetTrigger("Start");

                _canTapToContinue = true;
            }



            discoveredCloseButton.SetActive(true);

            // Auto-closes five seconds later, 6.5 s after discovery, unless a tap has already
            // closed the screen.
            Invoke("OnClick_NewMinionDiscovered", 5);

            // Re-armed after the wait even if a tap has already re-armed it, so a discovery during
            // this window still shows no screen.
            _canStartDiscoveredEffect = true;
        }
    }

    public void OnClick_NewMinionDiscovered()
    {
        // Nothing below runs before the tap prompt is shown (or a skip or the hide toggle sets
        // the flag), and the auto-close Invoke does nothing if a tap already reset the flag.
        if (_canTapToContinue)
        {
            // Stops the pending auto-close so that a manual tap cannot run this block a second
            // time.
            CancelInvoke("OnClick_NewMinionDiscovered");


            if (PlayerPrefs.GetInt("HideKnownWeapon") == 0 ||
                PlayerPrefs.GetInt("HighestMinionLevelEvenReached") < LastUnlockedMinion)
            {
                TitleAnim.SetTrigger("Back");
                MinionAnim.SetTrigger("Back");
                NameAnim.SetTrigger("Back");
                RaysAnim.SetTrigger("Back");
                MediumCircleAnim.SetTrigger("Back");
                SmallSircleAnim.SetTrigger("Back");


                // The panel is hidden half a second after the Back triggers so that the closing
                // animations can play.
                Invoke("DeactivateNewMinionPanelWithDelay", 0.5f);

                _newMinionDiscoveredActivated = false;
            }

            if (LastUnlockedMinion == 5 || LastUnlockedMinion == 12 || LastUnlockedMinion == 18 ||
                   LastUnlockedMinion == 24 || LastUnlockedMinion == 30 || LastUnlockedMinion == 40 ||
                   LastUnlockedMinion == 55)
            {
                // GetInt returns 0 for a missing key, so players who never used gold prestige
                // qualify here as well.
                if (PlayerPrefs.GetInt("GoldPrestigeWasActivated") == 0
                    && GameManager.Instance.TotalGems < 40)
                {
                    rateMeBoxSpawner.AllowToSpawnWithDelay();
                }
            }

            if (LastUnlockedMinion == 3 &&
                GameManager.Instance.TotalGold == 0 &&
                GameManager.Instance.TotalStars == 0)
            {
                // Free first box only for a brand-new player, meaning tier 3 with no gold and no
                // stars.
                boxesSpawner.DropFirstBoxForFree();
            }

            if (LastUnlockedMinion >= 5)
            {
                // From tier 5 onward, every later discovery activates the offer button again.
                specialOffer.ButtonOnScene.SetActive(true);
            }

            if (LastUnlockedMinion == 6)
            {
                dailyReward.DisplayRewardButton();
            }

            if (LastUnlockedMinion == 7)
            {
                freeCoinsWithTimer.DisplayButton();
            }

            // Here the key must be entirely absent; a stored 0 blocks the sharing box, unlike the
            // check above.
            if (LastUnlockedMinion == 7 && !PlayerPrefs.HasKey("GoldPrestigeWasActivated"))
            {
                sharingBoxSpawner.AllowToSpawnWithDelay();
            }


            if (LastUnlockedMinion > 3)
            {
                minionsCollection.OnMinionDiscovered();
            }

            if (TutorialManager.Instance.currentStep == TutorialStep.IdenticalCanBeMerged)
            {
                TutorialManager.Instance.OnMinionsMerged();
            }

            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.MinionDiscovered);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.DiscoverWorld1_Minion, LastUnlockedMinion);


            TapToContinueAnim.gameObject.SetActive(false);
            // Cleared so that the auto-close, a second tap or the hide toggle's state cannot
            // repeat the rewards above.
            _canTapToContinue = false;

            SoundManager.Instance.PlaySound(Sounds.GotNewMinion);


            goldPrestige.OnMinionDiscovered();
            tickets.OnMinionDiscovered();
            discoveredCloseButton.SetActive(false);

            _canStartDiscoveredEffect = true;
        }
    }

    void DeactivateNewMinionPanelWithDelay()
    {
        NewMinionDiscGO.SetActive(false);
    }

    /// <summary>
    /// indexes and cellsIndexes are parallel lists, so cellsIndexes needs at least as many entries;
    /// each unit is spawned with no delay and with the save-restore flag set.
    /// </summary>
    public void LoadMinionsOnStart(List<int> indexes, List<int> cellsIndexes)
    {
        for (var i = 0; i < indexes.Count; i++)
        {
            // Occupied cells are skipped by SpawnMinionExecute's emptiness check, so a duplicate
            // cell index loads only its first unit.
            SpawnMinionExecute(Map.Instance.Cells[cellsIndexes[i]].transform.GetComponent<Cell>(),
                Map.Instance.Cells[cellsIndexes[i]].transform, indexes[i], 0, true);
        }
    }

    void ProduceCoins()
    {
        for (int i = 0; i < Minions.Count; i++)
        {
            // Destroyed Unity objects compare equal to null, so units removed elsewhere are
            // skipped rather than called.
            if (Minions[i] != null)
            {
                Minions[i].ProduceCoins();
            }
        }
    }

    public void OnClick_HideKnownWeapon()
    {
        if (canClickHideKnownWeapon)
        {
            canClickHideKnownWeapon = false;
            _canTapToContinue = true;
            // Closes the screen before the preference flips, so the close check still uses the old
            // setting.
            OnClick_NewMinionDiscovered();
            // Blocks repeated clicks for four seconds.
            Invoke("ResetCanClickHideKnownWeaponFlag", 4);

            if (PlayerPrefs.GetInt("HideKnownWeapon") == 0)
            {
                PlayerPrefs.SetInt("HideKnownWeapon", 1);
                knownWeaponCheckbox.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetInt("HideKnownWeapon", 0);
                knownWeaponCheckbox.SetActive(false);
            }

            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        }
    }

    private void ResetCanClickHideKnownWeaponFlag()
    {
        canClickHideKnownWeapon = true;
    }

    [ContextMenu("Fill Names List 1")]
    public void FillNamesList1()
    {
        for (int i = 0; i < namesArray.Length; i++)
        {
            Names.Add(namesArray[i]);
        }
    }

    [ContextMenu("Fill Names List 2")]
    public void FillNamesList2()
    {
        print("namesArray.Length " + namesArray.Length);
        for (int i = 0; i < namesArray.Length; i++)
        {
            // Keeps the text after the first dot, including its leading space: "1. Cold Cobra"
            // becomes "102. Cold Cobra".
            string[] str = namesArray[i].Split('.');

            // Numbering continues at 102 for the second block of 101 tiers.
            string tmp = (i + 102) + "." + str[1];
            Names.Add(tmp);

            print(i);
        }
    }

    [ContextMenu("Fill Names List 3")]
    public void FillNamesList3()
    {
        for (int i = 0; i < namesArray.Length; i++)
        {
            string[] str = namesArray[i].Split('.');

            // Third block, numbered 203 to 303.
            string tmp = (i + 203) + "." + str[1];
            Names.Add(tmp);

            print(i);
        }
    }

    [ContextMenu("Fill Names List 4")]
    public void FillNamesList4()
    {
        for (int i = 0; i < namesArray.Length; i++)
        {
            string[] str = namesArray[i].Split('.');

            // Fourth block, numbered 304 to 404.
            string tmp = (i + 304) + "." + str[1];
            Names.Add(tmp);
        }
    }

    [ContextMenu("Fill Names List 5")]
    public void FillNamesList5()
    {
        for (int i = 0; i < namesArray.Length; i++)
        {
            string[] str = namesArray[i].Split('.');

            // Fifth block, numbered 405 to 505; this covers 505 tiers after all five helpers run
            // once in order.
            string tmp = (i + 405) + "." + str[1];
            Names.Add(tmp);
        }
    }
}
