/*
 * Integration tests that drive the whole game scene through the helpers in Play and check rewards,
 * achievements, the collection, prestige, offline earnings, offers and persisted state. Every test
 * seeds a fresh data folder through StartAt, runs text commands (tap, drag, wait, key, show,
 * pause, resume, quit) and then reads live components, PlayerPrefs or private fields through
 * reflection. Many tests end with Restart, which quits, reloads the scene on the same folder and
 * checks that the state came back from the save. Every test ends with Play.NoExceptions, so an
 * exception the engine loop recorded anywhere in the run fails it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// No test relies on another test's saves, because each one begins in StartAt with a new
    /// temporary folder and a fresh scene load.
    /// </summary>
    public class ProgressionTests
    {
        /// <summary>A finished tutorial at tier `last`, a weapon of that tier in Cell0 and one of tier 3 in Cell1.</summary>
        static void StartAt(int last, params (string key, string type, string value)[] extra)
        {
            // A fresh temporary folder per call keeps one test's saves out of the next. Play.Start
            // sets it as the persistent data path before the scene loads.
            string data = Directory.CreateTempSubdirectory("game").FullName;
            // Each entry maps a PlayerPrefs key to a pair of type name and value text, the layout
            // written to playerprefs.json. TutorialStep 9 means the tutorial is done. The two
            // AllMinions pairs place weapon `last` in cell 0 and weapon 3 in cell 1.
            var prefs = new Dictionary<string, string[]>
            {
                ["TutorialStep"] = new[] { "int", "9" }, ["LastUnlockedMinion"] = new[] { "int", last.ToString() },
                ["TotalCoins"] = new[] { "string", "1000000" }, ["PlayerPrefsSaveExist"] = new[] { "int", "1" },
                ["AllMinionsCount"] = new[] { "int", "2" },
                ["AllMinionsIndexes0"] = new[] { "int", last.ToString() }, ["AllMinionsCellsIndexes0"] = new[] { "int", "0" },
                ["AllMinionsIndexes1"] = new[] { "int", "3" }, ["AllMinionsCellsIndexes1"] = new[] { "int", "1" },
            };
            // Extra entries overwrite defaults with the same key. For example, ("TotalGold",
            // "int", "50") adds a new key, while a second "TotalCoins" entry would replace the
            // million.
            foreach (var e in extra)
            {
                prefs[e.key] = new[] { e.type, e.value };
            }
            // The file must exist before Play.Start, since the scene reads its save while it
            // loads.
            File.WriteAllText(Path.Combine(data, "playerprefs.json"), JsonSerializer.Serialize(prefs));
            Play.Start(data);
            // Four seconds of game time let the loaded scene settle before a test starts acting on
            // it.
            Play.Run("wait 4");
        }

        /// <summary>
        /// Unlike Play.Restart, this waits before quitting and again after loading, so timers and
        /// pending saves finish on both sides of the reload.
        /// </summary>
        static void Restart()
        {
            Play.Run("wait 4", "quit");
            Play.Start(Play.Data);
            Play.Run("wait 4");
        }

        /// <summary>
        /// Times are stored as the text of DateTime.ToBinary, as the QuitTime values seeded in
        /// later tests are. FromBinary turns them back into a DateTime.
        /// </summary>
        static DateTime SavedTime(string key)
        {
            // Convert.ToInt64 throws if the key is missing or not a number, so a missing save
            // fails the test here.
            return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(key)));
        }

        [Fact]
        public void DailyRewardDropsTheLastTierStartsTheTimerAndKeepsDayAndTimerAcrossARestart()
        {
            // Tier 9 is the last unlocked weapon, so the daily reward offers weapon #9.
            StartAt(9);
            Assert.Contains("DailyReward/RewardMinionNameText: #9", Play.Run("tap DailyReward OnClick_OpenPanel", "show"));
            // The crates already on the board are counted first, so the claim must add exactly
            // one.
            int crates = UnityEngine.Object.FindObjectsOfType<Crate>().Length;
            Play.Run("tap DailyReward OnClick_Claim", "wait 1");
            Assert.Equal(crates + 1, UnityEngine.Object.FindObjectsOfType<Crate>().Length);
            Crate crate = UnityEngine.Object.FindObjectOfType<Crate>();
            // A crate sits under its Cell, so that Cell's Item is where the unboxed weapon shows
            // up.
            Cell cell = crate.transform.parent.GetComponent<Cell>();
            crate.OnClick_Unbox();
            Play.Run("wait 1");
            Assert.Equal(9, cell.Item.GetComponent<Minion>().Index);
            Assert.Equal(1, PlayerPrefs.GetInt("DailyRewardCurrentDay"));
            Assert.Contains("DailyReward/CurrentDayText1: 2", Play.Run("show")); // the next reward's day
            var timer = Play.Get<DailyReward.Timer>();
            // A claim starts a 24 hour timer. The range allows for the seconds the claim and the
            // wait took.
            Assert.InRange((timer.GetTimeToEnd() - DateTime.Now).TotalHours, 23.9, 24);

            Play.Run("tap DailyReward OnClick_WatchVideo", "wait 1");
            // Watching the video takes four hours off, so 24 becomes 20.
            Assert.InRange((timer.GetTimeToEnd() - DateTime.Now).TotalHours, 19.9, 20);

            Restart();
            Assert.Equal(1, PlayerPrefs.GetInt("DailyRewardCurrentDay"));
            // The lower bound is 19.8 instead of 19.9, leaving room for the waits of the restart
            // while the day and the shortened timer are reloaded.
            Assert.InRange((Play.Get<DailyReward.Timer>().GetTimeToEnd() - DateTime.Now).TotalHours, 19.8, 20);

            // At the top tier the days still to come show the last weapon.
            Play.Get<MinionsManager>().LastUnlockedMinion = Play.Get<MinionsManager>().Sprites.Count - 1;
            // Sprites.Count - 1 is the highest tier index. Only the absence of recorded exceptions
            // is checked for this call.
            Play.Get<DailyReward.DailyReward>().RearrangeDaysItems(true);
            Play.NoExceptions();
        }

        [Fact]
        public void FreeCoinsPayThreeMinutesOfProductionAndStartTheTwoHourTimer()
        {
            // Tier 7 is the level at which the free coins show FREE!.
            StartAt(7);
            var game = Play.Get<GameManager>();
            Assert.Contains("FreeCoinsWithTimer/RewardOnSceneText: FREE!", Play.Run("show"));
            Play.Run("tap FreeCoinsWithTimer OnClick_OpenPanel");
            // 180 is three minutes in seconds. At 10 coins per second the reward would be 1800.
            double coins = game.TotalCoins, expected = game.CoinsSec * 180;
            Assert.True(expected > 0);
            Play.Run("tap FreeCoinsWithTimer OnClick_GetReward");
            // Precision 0 compares the two totals rounded to whole coins.
            Assert.Equal(coins + expected, game.TotalCoins, 0);
            // The next free coins are two hours away; the range allows for the time since the tap.
            Assert.InRange((SavedTime("TimeToNextFreeCoins") - DateTime.Now).TotalHours, 1.9, 2);
            Play.NoExceptions();
        }

        [Fact]
        public void MergingToWeaponsSixAndSevenOffersTheDailyRewardAndTheFreeCoins()
        {
            // Cell0 holds tier 5, so a spawned tier 5 merges into 6 and two spawned 6s merge into
            // 7.
            StartAt(5);
            foreach ((int cell, int tier) in new[] { (2, 5), (4, 6), (5, 6) })
            {
                // Weapons are placed directly, without crates, so each drag below is a merge of
                // two equal tiers.
                Play.Get<MinionsManager>().SpawnMinionExecute(Play.Cell(cell), Play.Cell(cell).transform, tier, 0f, true);
            }
            // The 1.6 s wait gives the discovery panel of the new tier time to open before it is
            // closed.
            Play.Run("wait 0.6", "drag Cell2 Cell0", "wait 1.6", "tap DiscoveredCloseButton", "wait 1");
            // isAvailable is private, so it is read through Play.Field.
            Assert.True(Play.Field<bool>(Play.Get<DailyReward.DailyReward>(), "isAvailable"));
            Play.Run("drag Cell4 Cell5", "wait 1.6", "tap DiscoveredCloseButton", "wait 1");
            Assert.Contains("FreeCoinsWithTimer/RewardOnSceneText: FREE!", Play.Run("show"));
            Play.NoExceptions();
        }

        [Fact]
        public void AchievementsCountBoxesAndMergesLevelUpPayTheirTierAndSurviveARestart()
        {
            // Tier 9 in Cell0 and tier 3 in Cell1 make up the board these counts start from.
            StartAt(9);
            var list = Play.Get<Achievements>().AchievementsLst;
            Achievement unpacker = list.Find(a => a.AchievementsEnum == AchievementsEnum.Unpacker);
            Achievement merger = list.Find(a => a.AchievementsEnum == AchievementsEnum.NoviceMerger);
            // Key B is expected to drop a crate, and unboxing it adds one point to the unboxing
            // achievement.
            Play.Run("key B", "wait 1");
            Crate crate = UnityEngine.Object.FindObjectsOfType<Crate>().First();
            crate.OnClick_Unbox();
            Play.Run("wait 1");
            Assert.Equal(1, unpacker.GetCurrPoints());

            // A drag merge counts for the merger.
            Cell free = Play.Get<Map>().Cells.First(c => c.IsEmpty);
            // The spawned tier 3 merges with the tier 3 that StartAt put in Cell1, giving tier 4
            // there.
            Play.Get<MinionsManager>().SpawnMinionExecute(free, free.transform, 3, 0f, true);
            Play.Run("wait 1", $"drag Cell{free.CellIndex} Cell1", "wait 1");
            Assert.Equal(4, Play.Get<Map>().Cells[1].Item.GetComponent<Minion>().Index);
            Assert.Equal(1, merger.GetCurrPoints());

            // Top tier: the third reward is paid, not the second again.
            merger.SetCurrLevel(2);
            // One point below the threshold of level 2, so the single Increase reaches Points[2]
            // exactly and makes the reward available.
            merger.SetCurrPoints(merger.Points[2] - 1);
            merger.Increase();
            Assert.True(merger.GetRewardAvailable());
            // The popup names the level just reached, LevelNames[2].
            Assert.Equal(merger.LevelNames[2], Play.Get<Achievements>().PopUpText.text);
            double coins = Play.Get<GameManager>().TotalCoins;
            Play.Run("tap Achievements OnClick_GetReward NoviceMerger");
            // The coins rise by Rewards[2], the reward of the third level.
            Assert.Equal(coins + merger.Rewards[2], Play.Get<GameManager>().TotalCoins, 0);

            Restart();
            list = Play.Get<Achievements>().AchievementsLst;
            Assert.Equal(1, list.Find(a => a.AchievementsEnum == AchievementsEnum.Unpacker).GetCurrPoints());
            // After the restart the points and level 2 must come back from the save unchanged.
            Assert.Equal(merger.Points[2], list.Find(a => a.AchievementsEnum == AchievementsEnum.NoviceMerger).GetCurrPoints());
            Assert.Equal(2, list.Find(a => a.AchievementsEnum == AchievementsEnum.NoviceMerger).GetCurrLevel());
            Play.NoExceptions();
        }

        [Fact]
        public void AchievementsCountDiscoveriesUpgradesCollectedCoinsTapsAndMysteryBoxes()
        {
            StartAt(9);
            // A second tier 9 in Cell2 merges with Cell0 into a new tier, which counts as a
            // discovery.
            Play.Get<MinionsManager>().SpawnMinionExecute(Play.Cell(2), Play.Cell(2).transform, 9, 0f, true);
            // MonoBehaviour.Invoke calls the private DropCrate by name after a zero second delay,
            // dropping a mystery box crate.
            Play.Get<MysteryBox>().Invoke("DropCrate", 0f);
            // Enough level points for the level up tap to succeed.
            Levels.LevelsManager.Instance.SetCurrentPoints(1e12);
            // One chain covers the merge, an upgrade, a level up and a collect, each feeding a
            // different achievement below.
            Play.Run("wait 2", "drag Cell2 Cell0", "wait 1.6", "tap DiscoveredCloseButton", "tap UpgradeUIItem0 OnClick_Upgrade", "tap LevelsManager OnClick_TapToLevelUp", "tap LevelsManager OnClick_Collect", "wait 3");
            UnityEngine.Object.FindObjectOfType<MysteryBoxCrate>().OnClick_Unbox();
            // Each lookup goes through Play.Get, so it reads the list of the live Achievements
            // object.
            int Points(AchievementsEnum kind) => Play.Get<Achievements>().AchievementsLst.Find(a => a.AchievementsEnum == kind).GetCurrPoints();
            // The expected points follow the order of the kinds in the second array.
            Assert.Equal(new[] { 2, 1, 1, 1 }, new[] { AchievementsEnum.MergeExplorer, AchievementsEnum.TinySpender, AchievementsEnum.LittleFarmer, AchievementsEnum.MysteryHero }.Select(Points));
            // Taps are only checked for being counted, not for how many were counted.
            Assert.True(Points(AchievementsEnum.GottaTapFast) > 0);
            Play.NoExceptions();
        }

        [Fact]
        public void CollectionShowsTiersAndARarityUpgradeSpendsWExpRaisesTheYieldAndSurvivesARestart()
        {
            // Tiers 0 to 9 are unlocked, and the collection label should read "10/505".
            StartAt(9);
            var items = MinionsCollection.ItemsCollection.Instance;
            Play.Run("tap ItemsCollection OnClick_CollectionPanel");
            // collectedText is private and read by reflection as an object, then cast to the UI
            // Text.
            Assert.Equal("10/505", ((UnityEngine.UI.Text)Play.Field<object>(items, "collectedText")).text);
            Play.Run("tap ItemsCollection OnClick_OpenCategory 1");
            Assert.True(((GameObject)Play.Field<object>(items, "bronzePanel")).activeSelf);
            // Category 1 opens the bronze panel; this tap switches back to category 0 before the
            // upgrade.
            Play.Run("tap ItemsCollection OnClick_OpenCategory 0");

            double wexp = items.GetWEpx();
            // A call does not always add WExp, so it is retried up to 60 times and the loop stops
            // at the first change. Weapons()[0] is the weapon in the lowest cell, the tier 9 in
            // Cell0.
            for (int i = 0; i < 60 && items.GetWEpx() == wexp; i++)
            {
                items.TrySpawnWExp(Play.Weapons()[0]);
            }
            Assert.True(items.GetWEpx() > wexp);
            double yield = Engine.GameMath.GetCoinsAmountMinionProduce(9);
            double before = items.GetWEpx();
            // Upgrading the rarity of tier 9 spends WExp and raises its level from 0 to 1.
            items.GetItem(9).OnClick_Upgrade();
            double left = items.GetWEpx();
            Assert.Equal(1, items.GetRarityLevel(9));
            Assert.True(left < before);
            // The yield rises by a factor of 1.2. The float 1.2f is not exactly 1.2, so the values
            // are compared to three decimal places.
            Assert.Equal(yield * 1.2f, Engine.GameMath.GetCoinsAmountMinionProduce(9), 3);

            Restart();
            items = MinionsCollection.ItemsCollection.Instance;
            Assert.Equal(1, items.GetRarityLevel(9));
            // The WExp left after spending must be reloaded exactly, not recomputed.
            Assert.Equal(left, items.GetWEpx());
            Assert.Equal(yield * 1.2f, Engine.GameMath.GetCoinsAmountMinionProduce(9), 3);
            Play.NoExceptions();
        }

        [Fact]
        public void DetailsViewShowsNameAndProductionAndStepsBetweenUnlockedWeapons()
        {
            // 50 gun parts raise production by 50 percent, as in the gold prestige test (1 + 50 /
            // 100 = 1.5), which the current production label shows.
            StartAt(9, ("TotalGold", "int", "50"));
            var details = Play.Get<MinionsCollection.DetailsView>();
            string Label(string name) => Play.Field<UnityEngine.UI.Text>(details, name).text;
            bool Shown(string name) => Play.Field<GameObject>(details, name).activeSelf;
            Play.Run("tap ItemsCollection OnClick_CollectionPanel", "tap normalItem3 OnClick_DetailsView");
            Assert.True(Play.Field<GameObject>(details, "panel").activeSelf);
            // The number label is the index plus one: normalItem3 shows "4".
            Assert.Equal("4", Label("numberText"));
            // The label shows the part of the name after its first dot.
            Assert.Equal(Play.Get<MinionsManager>().Names[3].Split('.')[1], Label("weaponNameText"));
            double yield = Engine.GameMath.GetCoinsAmountMinionProduce(3);
            Assert.Equal(Utilities.NiceCurrencyFormat(yield, 2), Label("baseProductionText"));
            Assert.Equal(Utilities.NiceCurrencyFormat(yield * 1.5, 2), Label("currentProductionText"));

            // Next moves from "4" to "5", and two taps of previous move back to "3".
            Play.Run("tap ItemsCollection OnClick_NextMinion");
            Assert.Equal("5", Label("numberText"));
            Play.Run("tap ItemsCollection OnClick_PreviousMinion", "tap ItemsCollection OnClick_PreviousMinion");
            Assert.Equal("3", Label("numberText"));

            // Next stops at the last unlocked weapon, previous at the first.
            Play.Run("tap normalItem9 OnClick_DetailsView");
            Assert.False(Shown("buttonNext"));
            Assert.True(Shown("buttonPrevious"));
            Play.Run("tap normalItem0 OnClick_DetailsView");
            Assert.True(Shown("buttonNext"));
            Assert.False(Shown("buttonPrevious"));
            Play.NoExceptions();
        }

        [Fact]
        public void DetailsViewCurrentProductionIncludesTheRarityAsTheCardDoes()
        {
            // 1000 WExp is enough for the rarity upgrade tapped below.
            StartAt(9, ("WExp", "int", "1000"));
            Play.Run("tap ItemsCollection OnClick_CollectionPanel", "tap normalItem3 OnClick_Upgrade", "tap normalItem3 OnClick_DetailsView");
            // The card's text is the reference, so both views must format production the same way.
            string card = Play.Get<MinionsCollection.ItemsCollection>().GetItem(3).CoinsProduce.text;
            Assert.Equal(card, Play.Field<UnityEngine.UI.Text>(Play.Get<MinionsCollection.DetailsView>(), "currentProductionText").text);
            Play.NoExceptions();
        }

        [Fact]
        public void GoldPrestigeResetsTheRunForGunPartsThatRaiseYieldsAndThePremiumOneCostsFiftyTickets()
        {
            StartAt(9);
            var game = Play.Get<GameManager>();
            var gold = Play.Get<Prestige.GoldPrestige>();
            // goldAfterPrestige is private and read as an object, then cast to int.
            int projected = (int)Play.Field<object>(gold, "goldAfterPrestige");
            Assert.True(projected > 0);
            var tickets = Play.Get<Tickets.Tickets>();
            // Exactly the premium price, so the ticket count must end at zero.
            tickets.AddTickets(50);
            Play.Run("tap GoldPrestige OnClick_OpenPremiumPrestigePanel", "tap GoldPrestige OnClick_PremiumPrestige");
            // The premium prestige pays the projected gun parts.
            Assert.Equal(projected, game.TotalGold);
            Assert.Equal(0, tickets.GetTicketsCount());

            // The normal prestige pays the same amount again, so the gold reaches 2 * projected,
            // and it clears the board, coins and coins per second.
            Play.Run("tap GoldPrestige OnClick_Prestige", "wait 4");
            Assert.Empty(Play.Weapons());
            Assert.Equal(0, game.TotalCoins);
            Assert.Equal(0, game.CoinsSec);
            Assert.Equal(2 * projected, game.TotalGold);

            // After the reset a crate from key B gives a new weapon to measure.
            Play.Run("key B", "wait 1");
            UnityEngine.Object.FindObjectsOfType<Crate>().First().OnClick_Unbox();
            Play.Run("wait 3");
            Minion weapon = Play.Weapons().First();
            double baseYield = Engine.GameMath.GetCoinsAmountMinionProduce(weapon.Index);
            // Each gun part adds one percent: with 10 parts the weapon yields 1 + 20 / 100 = 1.2
            // times its base.
            Assert.Equal(baseYield * (1 + 2 * projected / 100.0), weapon.GetProduceCoinsValue(), 3);
            Play.NoExceptions();
        }

        [Fact]
        public void StarsPrestigeBuildsATankForGunPartsAndRaisesTheProductionFactor()
        {
            // The stars prestige spends 1000 of these 1500 gun parts, leaving 500.
            StartAt(9, ("TotalGold", "int", "1500"));
            var game = Play.Get<GameManager>();
            Assert.Contains("StarsPrestige/NextBoostText: x10", Play.Run("show"));
            Play.Run("tap StarsPrestige OnClick_CompletelyRestartGame", "wait 2");
            Assert.Equal(1, game.TotalStars);
            Assert.Equal(500, game.TotalGold);
            Assert.Equal(0, game.TotalCoins);
            Assert.Empty(Play.Weapons());
            // The factor matches the x10 the next boost label showed.
            Assert.Equal(10, Prestige.StarsPrestige.Instance.GetXFactor());
            Assert.Contains("StarsPrestige/StarsCountText: 1/20", Play.Run("show"));
            Play.NoExceptions();
        }

        [Fact]
        public void GunPartsSpentToZeroStayZeroAfterARestart()
        {
            // Spending 1000 of 1000 leaves zero, and the restart must not bring the old value
            // back.
            StartAt(9, ("TotalGold", "int", "1000"));
            Play.Run("tap StarsPrestige OnClick_CompletelyRestartGame");
            Restart();
            Assert.Equal(0, Play.Get<GameManager>().TotalGold);
            Play.NoExceptions();
        }

        [Fact]
        public void WelcomeBackShowsOfflineEarningsAfterThreeMinutesAndTheVideoTriplesThem()
        {
            // Ten minutes away is past the three minute threshold, so the welcome back panel opens
            // on load.
            StartAt(9, ("QuitTime", "string", DateTime.Now.AddMinutes(-10).ToBinary().ToString()));
            var back = Play.Get<WelcomeBack>();
            Assert.True(back.Panel.activeSelf);
            double cps = Play.Weapons().Sum(m => m.GetProduceCoinsValue());
            // 600 is the ten minutes away in seconds, capped by the offline period of upgrade 9.
            double expected = cps / 2 * Math.Min(600, Upgrades.UpgradesManager.Instance.Upgrades[9].GetComponent<Upgrades.For_Gems.OfflineProduction>().GetCurrentOfflinePeriod()) / 100 * 2;
            double earned = (double)Play.Field<object>(back, "earnedCoins");
            // Comparing the ratio to 1 to two decimals tolerates the production that ran during
            // the waits.
            Assert.Equal(1, earned / expected, 2);
            Assert.Equal(Utilities.NiceCurrencyFormat(earned, 2), back.CoinsAmountText.text);
            Play.Run("tap WelcomeBack OnClick_Double", "wait 1");
            Assert.False(back.Panel.activeSelf);
            // After the video the stored earnings are three times the first amount.
            Assert.Equal(earned * 3, (double)Play.Field<object>(back, "earnedCoins"), 3);
            double coins = Play.Get<GameManager>().TotalCoins;
            Play.Run("tap WelcomeBack OnClick_PlayTripleCoinEffect", "wait 3");
            // At least, since production keeps adding coins during the three second wait.
            Assert.True(Play.Get<GameManager>().TotalCoins >= coins + earned * 3);

            // Away 5 h, past the 2 h cap, with an ad boost that ran the first 3 h: the whole capped period was boosted, a quarter more.
            Play.Run("pause");
            PlayerPrefs.SetString("QuitTime", DateTime.Now.AddHours(-5).ToBinary().ToString());
            PlayerPrefs.SetString("TimeToDoubleEffectEnd", DateTime.Now.AddHours(-2).ToBinary().ToString());
            Play.Run("resume", "wait 3");
            // 7200 seconds is the 2 h cap, and 1.25 is the quarter more from the boost.
            expected = Play.Weapons().Sum(m => m.GetProduceCoinsValue()) / 2 * 7200 / 100 * 2 * 1.25;
            Assert.Equal(1, (double)Play.Field<object>(back, "earnedCoins") / expected, 2);
            Play.NoExceptions();
        }

        [Fact]
        public void ClosingWelcomeBackOpensTheSelectOfferPanelASecondLaterUnlessSnoozed()
        {
            // Ten minutes away opens the welcome back panel, which this test closes.
            StartAt(9, ("QuitTime", "string", DateTime.Now.AddMinutes(-10).ToBinary().ToString()));
            var offer = Play.Get<Purchase.SpecialOffer>();
            var panel = Play.Field<GameObject>(offer, "selectOfferPanel");
            // The offer panel is still closed half a second after the close, and open after a
            // further second.
            Play.Run("tap WelcomeBack/Panel/CloseButton", "wait 0.5");
            Assert.False(panel.activeSelf);
            Play.Run("wait 1");
            Assert.True(panel.activeSelf);
            // The select offer panel shows 150 tickets.
            Assert.Equal("150", Play.Field<UnityEngine.UI.Text>(offer, "gamerTicketsText").text);
            Play.Run("tap SelectOfferPanel/CloseButton");
            Assert.False(panel.activeSelf);
            // The button on the scene opens the same panel again on its own.
            Play.Run("tap ButtonOnScene");
            Assert.True(panel.activeSelf);

            // Snoozed, the next welcome back is not followed by the offer.
            Play.Run("tap SpecialOffer OnClick_Hide", "tap SelectOfferPanel/CloseButton", "pause");
            PlayerPrefs.SetString("QuitTime", DateTime.Now.AddMinutes(-10).ToBinary().ToString());
            Play.Run("resume", "wait 4", "tap WelcomeBack/Panel/CloseButton", "wait 1.5");
            // 1.5 s is past the one second delay, so the panel would have opened without the
            // snooze.
            Assert.False(panel.activeSelf);
            Play.NoExceptions();
        }

        [Fact]
        public void GiftBoxStartsOnReachingLevelSixCountsDownAndItsGiftIsACrate()
        {
            // 1E+30 level points is text, since the key is stored as a string, and is enough to
            // level up.
            StartAt(9, ("CurrLevel", "int", "5"), ("CurrLevelPoints", "string", "1E+30"));
            var gift = Play.Get<GiftBox>();
            Assert.False(Play.Field<bool>(gift, "_activated"));
            Play.Run("tap ShopButton"); // at level 5 the gift stays locked
            Assert.True(gift.UnlockAtLevelTextGO.activeSelf);
            // Output is used instead of Run because the refusal is expected, and Run would fail on
            // its "error:".
            Assert.Contains("error:", Play.Output("tap GiftBox OnClick_GetGift"));
            // Reaching level 6 activates the gift.
            Play.Run("tap LevelsManager OnClick_TapToLevelUp", "tap LevelsManager OnClick_Collect");
            Assert.True(Play.Field<bool>(gift, "_activated"));

            int crates = UnityEngine.Object.FindObjectsOfType<Crate>().Length;
            // With the clicker off no crates drop, so the board keeps the free cell the gift
            // needs.
            Play.Get<Clicker>().enabled = false; // no drops: the gift needs a free cell
            // At 89 seconds the gift is still counting down and no crate is added.
            Play.Run("wait 89", "tap ShopButton", "tap GiftBox OnClick_GetGift");
            Assert.Equal(crates, UnityEngine.Object.FindObjectsOfType<Crate>().Length);
            // Two seconds later, 91 in all, the gift can be taken and drops one crate.
            Play.Run("wait 2", "tap GiftBox OnClick_GetGift");
            Assert.Equal(crates + 1, UnityEngine.Object.FindObjectsOfType<Crate>().Length);
            Assert.True(gift.ButtonTimerGO.activeSelf);
            // Taking the gift raises the gift level to 1.
            Assert.Equal(1, PlayerPrefs.GetInt("GiftLevel"));
            Play.NoExceptions();
        }

        [Fact]
        public void WhatsNewShowsOnceAfterTheVersionChanges()
        {
            // A recorded version older than "1.10" shows the button once.
            StartAt(9, ("WhatsNewLastVersion", "string", "1.09"));
            GameObject button = Play.Get<Features.WhatsNew.WhatsNew>().GetButtonOnScene();
            Assert.True(button.activeSelf);
            Play.Run("tap WhatsNew OnClick_OpenPanel");
            Assert.False(button.activeSelf);

            // After the restart the scene button stays hidden, and the panel can be reached from
            // the settings button.
            Restart();
            var whatsNew = Play.Get<Features.WhatsNew.WhatsNew>();
            Assert.False(whatsNew.GetButtonOnScene().activeSelf);
            Assert.True(Play.Field<GameObject>(whatsNew, "buttonInSettings").activeSelf);

            // A new player only has the version recorded.
            Play.Start();
            Play.Run("wait 3");
            Assert.False(Play.Get<Features.WhatsNew.WhatsNew>().GetButtonOnScene().activeSelf);
            Assert.Equal("1.10", PlayerPrefs.GetString("WhatsNewLastVersion"));
            Play.NoExceptions();
        }

        [Fact]
        public void TheOfferButtonShowsFromTierFiveOnDiscoveryAndAfterARestart()
        {
            // Tier 4 in Cell0, so merging a spawned tier 4 unlocks tier 5.
            StartAt(4);
            Assert.False(Play.Get<Purchase.SpecialOffer>().ButtonOnScene.activeSelf);
            Cell free = Play.Get<Map>().Cells.First(c => c.IsEmpty);
            Play.Get<MinionsManager>().SpawnMinionExecute(free, free.transform, 4, 0f, true);
            // Eight seconds give the discovery time to finish before the offer button is checked.
            Play.Run("wait 1", $"drag Cell{free.CellIndex} Cell0", "wait 8");
            Assert.Equal(5, Play.Get<MinionsManager>().LastUnlockedMinion);
            Assert.True(Play.Get<Purchase.SpecialOffer>().ButtonOnScene.activeSelf);

            Restart();
            Assert.True(Play.Get<Purchase.SpecialOffer>().ButtonOnScene.activeSelf);
            Play.NoExceptions();
        }

        [Fact]
        public void OffersShowTheirContentsAndGrantOnlyWhenBillingAnswersPaid()
        {
            // Already at tier 5, the offer button shows as soon as the scene loads.
            StartAt(5);
            var offer = Play.Get<Purchase.SpecialOffer>();
            var game = Play.Get<GameManager>();
            var tickets = Play.Get<Tickets.Tickets>();
            Assert.True(offer.ButtonOnScene.activeSelf);
            Play.Run("tap SpecialOffer OnClick_OpenGamerPack");
            Assert.Equal("25k Gun Parts", offer.GamerBundle.GunsPartsText.text);
            Assert.Equal("150 Tickets", offer.GamerBundle.TicketsText.text);

            // With billing unpaid the taps grant no gun parts, tickets or ad removal.
            Play.Run("tap GamerBundle", "tap Tickets15", "wait 1");
            Assert.Equal(0, game.TotalGold);
            Assert.Equal(0, tickets.GetTicketsCount());
            Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));

            // TestPaid is static, so finally resets it even if an assertion fails; test
            // parallelization is turned off, so no other test sees the flag while it is set.
            try
            {
                IAPButton.TestPaid = true;
                double coins = game.TotalCoins;
                Play.Run("tap MasterBundle", "wait 1");
                // A paid MasterBundle grants 100000 gun parts, 3 stars, coins, 500 tickets and ad
                // removal.
                Assert.Equal(100000, game.TotalGold);
                Assert.Equal(3, game.TotalStars);
                Assert.True(game.TotalCoins > coins);
                Assert.Equal(500, tickets.GetTicketsCount());
                Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
                Play.Run("tap GamerBundle", "wait 1"); // hides the success panel's tanks row, not the offer
                Play.Run("tap SpecialOffer OnClick_OpenMasterPack");
            }
            finally
            {
                IAPButton.TestPaid = false;
            }
            Play.NoExceptions();
        }

        [Fact]
        public void ATicketPackGrantsNothingUnpaidAndItsTicketsAfterNiceWhenPaid()
        {
            StartAt(9);
            var tickets = Play.Get<Tickets.Tickets>();
            var panel = Play.Field<GameObject>(Play.Get<Tickets.ClaimTicketsEffect>(), "watchedPanelResult");
            // Unpaid, the tap opens no result panel.
            Play.Run("tap Tickets15", "wait 1");
            Assert.False(panel.activeSelf);
            try
            {
                IAPButton.TestPaid = true;
                // Paid, the result panel opens, but the tickets are not added yet.
                Play.Run("tap Tickets15", "wait 5");
            }
            finally
            {
                IAPButton.TestPaid = false;
            }
            Assert.True(panel.activeSelf);
            Assert.Equal(0, tickets.GetTicketsCount());
            // Tapping Nice closes the panel. The 15 tickets arrive about a second later, counted
            // and shown in the top text.
            Play.Run("tap Tickets OnClick_Nice", "wait 0.5");
            Assert.False(panel.activeSelf);
            Play.Run("wait 1.1");
            Assert.Equal(15, tickets.GetTicketsCount());
            Assert.Equal("15", tickets.GetTicketsCountTopText().text);
            Play.NoExceptions();
        }

        [Fact]
        public void ShopTabsSwitchTheWatchOfferDropsACrate()
        {
            // Level 6 with zero points lets the shop be used.
            StartAt(9, ("CurrLevel", "int", "6"), ("CurrLevelPoints", "string", "0"));
            var tabs = Play.Get<Purchase.ShopCategorySelectorUI>();
            Play.Run("tap ShopCategorySelectorUI OnClick_SelectCategory 1");
            Assert.True(((GameObject)Play.Field<object>(tabs, "bundlesPanel")).activeSelf);
            Assert.False(((GameObject)Play.Field<object>(tabs, "ticketsPanel")).activeSelf);

            Play.Run("tap WatchToGetMinionFromShop OnClick_OnShopOpen");
            var shop = Play.Get<Shop>();
            // The watch option shows on item 4 and not on item 5.
            Assert.True(((GameObject)Play.Field<object>(shop.MinionItemsLst[4], "watchGO")).activeSelf);
            Assert.False(((GameObject)Play.Field<object>(shop.MinionItemsLst[5], "watchGO")).activeSelf);
            int crates = UnityEngine.Object.FindObjectsOfType<Crate>().Length;
            // Watching for item 4 drops one crate and opens the success panel.
            Play.Run("tap ShopItem4 OnClick_Watch", "wait 1");
            Assert.Equal(crates + 1, UnityEngine.Object.FindObjectsOfType<Crate>().Length);
            Assert.True(Play.Get<WatchToGetMinionFromShop>().SuccessPanel.activeSelf);
            Crate crate = UnityEngine.Object.FindObjectOfType<Crate>();
            Cell cell = crate.transform.parent.GetComponent<Cell>();
            crate.OnClick_Unbox();
            Play.Run("wait 1");
            // The dropped crate holds weapon 4, the item that was watched for.
            Assert.Equal(4, cell.Item.GetComponent<Minion>().Index);
            Play.NoExceptions();
        }
    }
}
