/*
 * Drops crates onto map cells and refills empty cells with minions. SpawnCrate picks a cell,
 * parents a crate to it, marks the cell occupied and tweens the crate down. It may also show a
 * timed shadow and award a gem. It then starts a coroutine that may drop a second crate 0.1 s
 * later. Start caches upgrade components by list position, so it must run before SpawnCrate reads
 * moreGems.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class CratesManager : SingletonBehaviour<CratesManager>
{
    [SerializeField]
    public GameObject CratePrefab;
    [SerializeField]
    public GameObject FusionPrefab;
    [SerializeField]
    public GameObject ShadowPrefab;
    [SerializeField]
    public Sprite BoxFromShopSpr;

    public MinionsCollection.ItemsCollection ItemsCollection;

    private Upgrades.ExtraTierBox extraTierBox;
    /// <summary>
    /// Upgrade component taken from index 6 of the upgrades list; it decides whether a crate drop
    /// also awards a gem.
    /// </summary>
    private Upgrades.For_Gems.MoreGems moreGems;

    private void Start()
    {
        PlayerPrefs.SetInt("FirstStart", 1);

        // Upgrades are found by position in the manager's list, so reordering that list changes
        // which component each field gets.
        extraTierBox = Upgrades.UpgradesManager.Instance.Upgrades[4].GetComponent<Upgrades.ExtraTierBox>();
        moreGems = Upgrades.UpgradesManager.Instance.Upgrades[6].GetComponent<Upgrades.For_Gems.MoreGems>();
    }

    [ContextMenu("SpawnCrate")]
    public void SpawnCrate(int minionIndex, bool boughtFromShop = false)
    {
        // Nothing spawns when no cell is empty, and this guard keeps GetRndFreeCellTransform below
        // from returning null.
        if (Map.Instance.IsFreeCellAvailable())
        {
            var crate = Instantiate<GameObject>(CratePrefab);
            Transform parent = null;

            // The two tutorial steps use fixed cells 1 and 2 without checking them; any other step
            // picks a random empty cell.
            if (TutorialManager.Instance.currentStep == TutorialStep.TapToOpenCrates)
            {
                parent = Map.Instance.Cells[1].transform;
            }
            else if (TutorialManager.Instance.currentStep == TutorialStep.LetsDoItAgain)
            {
                parent = Map.Instance.Cells[2].transform;
            }
            else
            {
                parent = Map.Instance.GetRndFreeCellTransform();
            }

            // The shadow sits on the same cell and is destroyed after 0.5 s, matching the drop
            // tween.
            if (RescinsManager.Instance.DisplayShadowOnCells)
            {
                GameObject shadow = Instantiate<GameObject>(ShadowPrefab);
                shadow.transform.SetParent(parent);
                shadow.transform.localScale = Vector3.one;
                shadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.6f, -16.5f);
                Destroy(shadow, 0.5f);
            }

            crate.transform.SetParent(parent);
            // Marking the cell occupied at once keeps the second-box coroutine from choosing it.
            parent.GetComponent<Cell>().IsEmpty = false;
            // The crate starts 60 units above its cell and tweens to 0 over 0.5 s.
            crate.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60f);
            
            // Scale is 0.35 on phone settings and 0.3 otherwise; the level argument does not
            // change it.
            crate.transform.localScale = new Vector3(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), 1f);

            // A crate from the shop or the daily reward opens as the tier it was given.
            crate.GetComponent<Crate>().MinionIndex = minionIndex;
            crate.GetComponent<Crate>().fromShop = boughtFromShop;
            // Once the crate has its given index, the local is replaced with the level of the
            // upgrade at index 1, and that value is what the coroutine receives.
            minionIndex = Upgrades.UpgradesManager.Instance.Upgrades[1].CurrentLevel;

            crate.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f);

            SoundManager.Instance.PlaySound(Sounds.DropBox);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);

            StartCoroutine(SpawnSecondBoxIfAvailable(minionIndex));

            // A rolled gem shows "1" on the cell, adds one gem and is destroyed after 1.2 s.
            if (moreGems.CanSpawnRandomGem())
            {
                var gem = Instantiate<GameObject>(moreGems.GemPrefab);
                gem.transform.SetParent(parent);
                gem.GetComponent<RectTransform>().anchoredPosition = new Vector3(50f, 75f);
                gem.GetComponent<CoinsProduce>().DisplayProduceCoins("1");
                GameManager.Instance.AddGems(1);
                Destroy(gem, 1.2f);
            }
        }
    }

    /// <summary>
    /// A second crate appears only when a cell is free, the tutorial is finished and the upgrade at
    /// index 3 allows it; it plays no sound and rolls no gem.
    /// </summary>
    IEnumerator SpawnSecondBoxIfAvailable(int minionIndex)
    {
        print("SpawnSecondBoxIfAvailable");

        yield return new WaitForSeconds(.1f);

        if (Map.Instance.IsFreeCellAvailable()
            && TutorialManager.Instance.currentStep == TutorialStep.Finished
            && Upgrades.UpgradesManager.Instance.Upgrades[3].GetComponent<Upgrades.DoubledBoxes>().CanSpawnDoubleBox() == true)
        {

            var crate = Instantiate<GameObject>(CratePrefab);
            Transform parent = null;

            {
                parent = Map.Instance.GetRndFreeCellTransform();
            }

            if (RescinsManager.Instance.DisplayShadowOnCells)
            {
                GameObject shadow = Instantiate<GameObject>(ShadowPrefab);
                shadow.transform.SetParent(parent);
                shadow.transform.localScale = Vector3.one;
                shadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.6f, -16.5f);
                Destroy(shadow, 0.5f);
            }

            crate.transform.SetParent(parent);
            parent.GetComponent<Cell>().IsEmpty = false;
            crate.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60f);

            crate.transform.localScale = new Vector3(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), 1f);

            // The argument is overwritten, so this crate's tier is the current level of the
            // upgrade at index 1, and fromShop is not set.
            minionIndex = Upgrades.UpgradesManager.Instance.Upgrades[1].CurrentLevel;

            crate.GetComponent<Crate>().MinionIndex = minionIndex;


            // This crate settles at y 0, as the first box does.
            crate.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f);
            
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);
        }
    }

    /// <summary>
    /// Refills only after the tutorial; during it, empty cells stay empty.
    /// </summary>
    public void FillEmptyCells()
    {
        if (TutorialManager.Instance.currentStep == TutorialStep.Finished)
        {
            StartCoroutine(FillEmptyCellsOnStartCoroutine());
        }
    }

    /// <summary>
    /// Waits 1 s, then for each cell found empty spawns a BetterBoxes-chosen tier, pausing 0.3 s
    /// between spawns.
    /// </summary>
    IEnumerator FillEmptyCellsOnStartCoroutine()
    {
        yield return new WaitForSeconds(1f);
        
        for (int i = 0; i < Map.Instance.Cells.Count; i++)
        {
            if (Map.Instance.Cells[i].IsEmpty == true)
            {
                var MinionIndex = Upgrades.UpgradesManager.Instance.Upgrades[1].GetComponent<Upgrades.BetterBoxes>().GetMinionIndex();

                // The spawn goes to a random free cell rather than Cells[i].
                MinionsManager.Instance.SpawnMinionExecute(Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>(), null, MinionIndex, delay: 0.25f);

                yield return new WaitForSeconds(.3f);
            }
        }
    }

    void Update()
    {
        // Pressing B drops a crate with index 0.
        if (Input.GetKeyDown(KeyCode.B))
        {
            SpawnCrate(0);
        }
    }
}
