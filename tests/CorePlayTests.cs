/*
 * Drives the game through scripted steps (taps, drags, keys and waits run by Play.Run) and checks
 * the board, the coin totals, the tutorial step and the discovery screen after each step. Two
 * helpers set up the start. PlayToFirstMerge plays the tutorial up to its first merge, and
 * StartFinished saves a finished tutorial step and restarts so that the step is read back. The
 * tests then place weapons, either directly through MinionsManager.SpawnMinionExecute or through
 * saved prefs, and compare Play.Weapons() as (cell, tier) pairs or the text that "show" prints.
 * Each test ends by calling Play.NoExceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CorePlayTests
    {
        /// <summary>Plays the tutorial from a new save to the merge; leaves the discovery screen open.</summary>
        static void PlayToFirstMerge()
        {
            Play.Start();
            Play.Run("tap Next", "wait 1");
            // Before the drag the tutorial must have put exactly two tier-0 weapons in cells 1 and
            // 2. That makes the drag below a merge of equal tiers rather than a move.
            Assert.Equal(new[] { (1, 0), (2, 0) }, Play.Weapons().Select(m => (m.GetCell().CellIndex, m.Index)));
            Play.Run("drag Cell1 Cell2");
        }

        /// <summary>A finished tutorial (saved step) on a fresh save.</summary>
        static void StartFinished()
        {
            Play.Start();
            // The pref is written after Start so it lands on the fresh save. The Restart that
            // follows is what makes the game read it back.
            PlayerPrefs.SetInt("TutorialStep", (int)TutorialStep.Finished);
            Play.Restart();
            Play.Run("wait 0.1");
        }

        [Fact]
        public void TutorialRunsFromWelcomeToFinishedWithTheHud()
        {
            PlayToFirstMerge();
            // The merge leaves a single tier-1 weapon in cell 2, the cell that was dragged onto,
            // and cell 1 is empty.
            Assert.Equal(new[] { (2, 1) }, Play.Weapons().Select(m => (m.GetCell().CellIndex, m.Index)));
            // The coins must equal two tier-0 yields plus one tier-1 yield, compared to six
            // decimal places.
            Assert.Equal(2 * Engine.GameMath.GetCoinsAmountMinionProduce(0) + Engine.GameMath.GetCoinsAmountMinionProduce(1), Play.Get<GameManager>().TotalCoins, 6);
            Play.Run("wait 1.6");
            // After 1.6 s the discovery screen names the new weapon. Its label is the tier plus
            // one, so tier 1 shows as "2.".
            Assert.Contains("NameText: 2. Revolver", Play.Run("show"));
            Play.Run("tap DiscoveredCloseButton", "wait 7");
            // Closing the discovery screen and waiting 7 s has to move the tutorial to its
            // animation step, with that panel open.
            Assert.Equal(TutorialStep.DisplayAnimation, Play.Get<TutorialManager>().currentStep);
            Assert.Contains("TutorialManager/AnimationPanel: [open]", Play.Run("show"));
            Play.Run("tap AnimationPanel/NextButton", "wait 1");
            var tutorial = Play.Get<TutorialManager>();
            var ui = Play.Get<UIManager>();
            Assert.Equal(TutorialStep.Finished, tutorial.currentStep);
            Assert.DoesNotContain("AnimationPanel", Play.Run("show"));
            // Once the tutorial is finished, the upgrades button and both currency counters must
            // be active in the hierarchy.
            Assert.True(tutorial.UpgradesButtonGO.activeInHierarchy && ui.TotalCoinsGO.activeInHierarchy && ui.TotalGemsGO.activeInHierarchy);
            Play.NoExceptions();
        }

        [Fact]
        public void WeaponsDropAfterTheTutorialEvenFromARestartAndAFullBoardStopsTheTimer()
        {
            PlayToFirstMerge();
            Play.Run("wait 1.6", "tap DiscoveredCloseButton", "wait 1");
            // The restart comes partway through the tutorial, after the discovery screen has
            // closed. The steps after it check that the game resumes from the saved step and still
            // drops weapons.
            Play.Restart();
            Play.Get<StickyFinger.BoxSpawner>().enabled = false; // its box would take a cell 30 s after start
            Play.Run("wait 7", "tap AnimationPanel/NextButton", "wait 9");
            Assert.Equal(2, Play.Weapons().Length);
            // Two weapons are on the board: the merged one in cell 2 and a new tier-0 drop in some
            // other cell.
            Assert.Equal(0, Play.Weapons().Single(m => m.GetCell().CellIndex != 2).Index);

            // The "key B" step is repeated until Map reports no free cell. The crates it leaves
            // are then opened directly, so every cell holds a weapon.
            while (Play.Get<Map>().IsFreeCellAvailable())
            {
                Play.Run("key B");
            }
            foreach (Crate crate in Object.FindObjectsOfType<Crate>())
            {
                crate.OnClick_Unbox();
            }
            Play.Run("wait 9");
            // All 16 cells are full. The slider staying at 1 shows the drop timer stopped rather
            // than wrapping round.
            Assert.Equal(16, Play.Weapons().Length);
            Assert.Equal(1f, Play.Get<Clicker>().SliderImg.fillAmount);
            Minion[] level0 = Play.Weapons().Where(m => m.Index == 0).ToArray();
            int freed = level0[0].GetCell().CellIndex;
            // Merging two tier-0 weapons frees the first one's cell, so the count drops from 16 to
            // 15.
            Play.Run($"drag Cell{freed} Cell{level0[1].GetCell().CellIndex}", "wait 4");
            Assert.Equal(15, Play.Weapons().Length);
            Play.Run("wait 4.5");
            Assert.Equal(16, Play.Weapons().Length);
            // About 8.5 s after the merge a new drop has refilled the board, and it landed in the
            // cell the merge freed.
            Assert.NotNull(Play.Cell(freed).Item);
            Play.NoExceptions();
        }
        [Fact]
        public void ASavedBoardComesBackAsSavedWithNoDoubledBoxRoll()
        {
            // The saved board has tier-0 weapons at cells 0 and 5, and a DoubledBoxes upgrade
            // level of 20 is set as well.
            Play.StartWith(("TutorialStep", (int)TutorialStep.Finished), ("UpgradeLevel_Upgrades.DoubledBoxes", 20), ("AllMinionsCount", 2), ("AllMinionsCellsIndexes0", 0), ("AllMinionsCellsIndexes1", 5));
            Play.Run("wait 1");
            Assert.Equal(new[] { (0, 0), (5, 0) }, Play.Weapons().Select(m => (m.GetCell().CellIndex, m.Index)));
            // Loading the saved weapons must not raise WeaponBoxManager's spawnedWeaponCounter.
            Assert.Equal(0, Play.Field<int>(GameEvents.WeaponBox.WeaponBoxManager.Instance, "spawnedWeaponCounter"));
            Play.NoExceptions();
        }

        [Fact]
        public void ACrateOpensIntoItsCellWithOneExtraTierRollCappedAtTheLastWeapon()
        {
            StartFinished();
            var upgrades = Play.Get<Upgrades.UpgradesManager>().Upgrades;
            // Upgrade 4 stays at level 20 in both rounds, and only upgrade 1's level changes from
            // round to round.
            upgrades[4].CurrentLevel = 20;
            foreach (int tier in new[] { 0, 504 })
            {
                upgrades[1].CurrentLevel = tier;
                Play.Run("key B", "wait 0.6");
                Crate crate = Object.FindObjectOfType<Crate>();
                // The cell is read before the tap because the crate is gone afterwards, and the
                // assertion at the end of the loop checks the cell's new item.
                Cell cell = crate.transform.parent.GetComponent<Cell>();
                Play.Run("tap CratePrefab(Clone)", "wait 0.6");
                Assert.Null(Object.FindObjectOfType<Crate>());
                // For tier 0 the expected tier is Min(1, 504) = 1. For tier 504 it is Min(505,
                // 504) = 504, so the cap is checked at the top tier.
                Assert.Equal(System.Math.Min(tier + 1, 504), cell.Item.GetComponent<Minion>().Index);
            }
            Play.NoExceptions();
        }

        [Fact]
        public void DraggingMergesSwapsMovesOrReturnsAndTheLastTierDoesNotMerge()
        {
            StartFinished();
            var minions = Play.Get<MinionsManager>();
            foreach ((int cell, int tier) in new[] { (0, 0), (1, 0), (2, 2), (3, 504), (4, 504) })
            {
                minions.SpawnMinionExecute(Play.Cell(cell), Play.Cell(cell).transform, tier, 0f, true);
            }
            Play.Run("wait 0.6");
            // Traced: Cell0 onto Cell1 merges the two tier-0 weapons into tier 1 at cell 1. Cell1
            // onto Cell2 (tier 1 onto tier 2) swaps them. Cell2 onto the empty Cell5 moves tier 1
            // there. The two tier-504 weapons stay put. Dropping on UIManager returns the weapon
            // to cell 5.
            Play.Run("drag Cell0 Cell1", "drag Cell1 Cell2", "drag Cell2 Cell5", "drag Cell3 Cell4", "drag Cell5 UIManager", "wait 0.6");
            Assert.Equal(new[] { (1, 2), (3, 504), (4, 504), (5, 1) }, Play.Weapons().Select(m => (m.GetCell().CellIndex, m.Index)));
            Assert.True(Play.Cell(0).IsEmpty && Play.Cell(2).IsEmpty && !Play.Cell(5).IsEmpty);
            // The cell's number shows the tier plus one, so the tier-1 weapon in cell 5 reads "2".
            Assert.Equal("2", Play.Cell(5).NumberText.text);
            Play.NoExceptions();
        }

        [Fact]
        public void EveryTwoSecondsEachWeaponPaysItsYieldOnItsCell()
        {
            StartFinished();
            var minions = Play.Get<MinionsManager>();
            minions.SpawnMinionExecute(Play.Cell(0), Play.Cell(0).transform, 0, 0f, true);
            minions.SpawnMinionExecute(Play.Cell(5), Play.Cell(5).transform, 3, 0f, true);
            Play.Get<GameManager>().TotalGold = 50;
            Play.Get<DoubleCoinsProduction>().Invoke("DoubleProductionStart", 0f); // the boost a video starts
            // The short wait lets the boost take effect before the baseline is read. The 2 s that
            // follow should then cover exactly one payout.
            Play.Run("wait 0.1");
            double before = Play.Get<GameManager>().TotalCoins;
            Play.Run("wait 2");
            // Each expected yield is the tier's base production times 1.5 times 2. The 2 matches
            // the production boost started above.
            double yield0 = Engine.GameMath.GetCoinsAmountMinionProduce(0) * 1.5 * 2, yield3 = Engine.GameMath.GetCoinsAmountMinionProduce(3) * 1.5 * 2;
            Assert.Equal(before + yield0 + yield3, Play.Get<GameManager>().TotalCoins, 6);
            string shown = Play.Run("show");
            Assert.Contains("Cell0/CoinsProduce/CoinsAmountText: +" + Utilities.NiceCurrencyFormat(yield0, 2), shown);
            Assert.Contains("Cell5/CoinsProduce/CoinsAmountText: +" + Utilities.NiceCurrencyFormat(yield3, 2), shown);
            Play.NoExceptions();
        }
        [Fact]
        public void ALevelUpPaysCoinsAndXCoinsThreeTimesForAVideoAndIsKept()
        {
            StartFinished();
            var levels = Levels.LevelsManager.Instance;
            var game = Play.Get<GameManager>();
            Play.Get<MinionsManager>().SpawnMinionExecute(Play.Cell(0), Play.Cell(0).transform, 0, 0f, true);
            game.TotalCoins = 100;
            Play.Run("tap UpgradeUIItem1 OnClick_Upgrade");
            // The reward is 30% of upgrade 1's cost, read after the purchase above.
            double reward = Play.Get<Upgrades.UpgradesManager>().Upgrades[1].UIItem.GetCurrentUpgradeCost() * 0.3; // 30% of the better-boxes price
            // Since reward / 0.3 is that cost, this checks that the cost differs from the 100
            // coins given before buying.
            Assert.NotEqual(100, reward / 0.3);
            foreach (bool video in new[] { false, true })
            {
                // The first round sets 4999 points. The video round sets 4999 × 3.2 points, so a
                // second level-up can be reached from the level just gained.
                levels.SetCurrentPoints(4999 * (video ? 3.2 : 1));
                Play.Run("wait 2");
                Assert.Contains("LevelText: TAP TO LEVEL UP!", Play.Run("show"));
                Play.Run("tap LevelsManager OnClick_TapToLevelUp");
                Assert.Contains("CoinsRewardText: +" + Utilities.NiceCurrencyFormat(reward, 2), Play.Run("show"));
                double coins = game.TotalCoins, gems = game.TotalGems;
                Play.Run(video ? "tap LevelsManager OnClick_Watch" : "tap LevelsManager OnClick_Collect", "wait 1", "tap VideoWatchedEffect OnClick_Close", "wait 2.5");
                int times = video ? 3 : 1;
                // A video multiplies the coin reward by 3. The gems paid are the new level's
                // number times the same factor.
                Assert.Contains("CoinsRewardEffectText: " + Utilities.NiceCurrencyFormat(reward * times, 2), Play.Run("show"));
                Assert.True(game.TotalCoins >= coins + reward * times);
                Assert.Equal(gems + levels.GetCurrentLevel() * times, game.TotalGems);
            }
            // After both rounds the label shows LEVEL 3. After the restart below, GetCurrentLevel
            // returns 2 for the same save.
            Assert.Contains("LevelText: LEVEL 3", Play.Run("show"));
            Play.Run("wait 3");
            Play.Restart();
            Play.Run("wait 0.5");
            Assert.Equal(2, Levels.LevelsManager.Instance.GetCurrentLevel());
            Play.NoExceptions();
        }
        [Fact]
        public void ANewTierOpensTheDiscoveryScreenWhoseCloseRunsTheHooksAndHideKnownIsKept()
        {
            StartFinished();
            var minions = Play.Get<MinionsManager>();
            foreach ((int cell, int tier) in new[] { (0, 2), (1, 2), (4, 3), (5, 3) })
            {
                minions.SpawnMinionExecute(Play.Cell(cell), Play.Cell(cell).transform, tier, 0f, true);
            }
            Play.Run("wait 0.6", "drag Cell0 Cell1", "wait 1.6");
            // Merging the two tier-2 weapons gives tier 3. The screen labels it "4." because the
            // label is the tier plus one.
            Assert.Contains("NameText: 4. Silent Shot", Play.Run("show"));
            Play.Run("tap DiscoveredCloseButton", "wait 1");
            Assert.DoesNotContain("NameAnim/NameText", Play.Run("show"));
            // A GameEvent exists once the screen is closed, which shows that the close ran its
            // hooks.
            Assert.NotNull(Object.FindObjectOfType<GameEvents.GameEvent>());

            Play.Get<GameManager>().TotalGold = 1;
            Play.Run("drag Cell4 Cell5", "wait 1.6");
            Assert.Contains("NameText: 5. Machine Gun", Play.Run("show"));
            // The second discovery (tier 4, shown as "5.") is closed with the hide-known toggle
            // instead of the close button.
            Play.Run("tap HideKnowsWeapon", "wait 1");
            Assert.DoesNotContain("NameAnim/NameText", Play.Run("show"));
            Assert.Equal(1, PlayerPrefs.GetInt("HideKnownWeapon"));
            Play.Run("wait 3");
            Play.Restart();
            // The HideKnownWeapon pref set by that toggle is still 1 after the restart.
            Assert.Equal(1, PlayerPrefs.GetInt("HideKnownWeapon"));
            Play.NoExceptions();
        }

        [Fact]
        public void AKnownTierWithHideOnSkipsTheScreenButStillRunsTheClose()
        {
            // The save marks tier 5 as already reached and hide-known as on. Merging the two
            // tier-4 weapons therefore makes a tier that is already known.
            Play.StartWith(("TutorialStep", (int)TutorialStep.Finished), ("LastUnlockedMinion", 4), ("HighestMinionLevelEvenReached", 5), ("HideKnownWeapon", 1));
            Play.Get<MinionsManager>().SpawnMinionExecute(Play.Cell(0), Play.Cell(0).transform, 4, 0f, true);
            Play.Get<MinionsManager>().SpawnMinionExecute(Play.Cell(1), Play.Cell(1).transform, 4, 0f, true);
            Play.Run("wait 0.6", "drag Cell0 Cell1", "wait 1");
            Assert.DoesNotContain("NameAnim/NameText", Play.Run("show"));
            // The screen stays hidden, yet a ticket is granted, which shows the close still ran.
            Assert.Equal(1, Play.Get<Tickets.Tickets>().GetTicketsCount());
            Play.NoExceptions();
        }
    }
}
