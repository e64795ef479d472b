/*
 * Covers the first start and restarts, loading of an old binary save when no player prefs exist,
 * and how the command input refuses bad taps and unknown commands while the game keeps running.
 * Each test starts the game through Play and checks components, shown text and command output.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartRunsTheTutorialAndARestartKeepsTheGame()
        {
            // A first start opens the tutorial at Welcome with no coins.
            Play.Start();
            Assert.Equal(TutorialStep.Welcome, Play.Get<TutorialManager>().currentStep);
            Assert.Contains("UIManager/TotalCoinsText: 0", Play.Run("show"));

            // After 12 s the tutorial has advanced, weapons stand in cells 1 and 2, and coins have
            // been earned.
            Play.Run("wait 12");
            TutorialStep step = Play.Get<TutorialManager>().currentStep;
            Assert.True(step > TutorialStep.Welcome);
            Assert.Equal(new[] { 1, 2 }, Play.Weapons().Select(m => m.GetCell().CellIndex));
            double coins = Play.Get<GameManager>().TotalCoins;
            Assert.True(coins > 0);

            // The restart must restore the step, both level-0 weapons in the same cells, and at
            // least the same coins.
            Play.Restart();
            Play.Run("wait 1");
            Assert.Equal(step, Play.Get<TutorialManager>().currentStep);
            Assert.Equal(new[] { 1, 2 }, Play.Weapons().Select(m => m.GetCell().CellIndex));
            Assert.Equal(new[] { 0, 0 }, Play.Weapons().Select(m => m.Index));
            Assert.True(Play.Get<GameManager>().TotalCoins >= coins);
            Play.NoExceptions();
        }
    
        [Fact]
        public void AnOldSaveFileIsLoadedWhenNoPlayerPrefsExist()
        {
            // A fresh folder for this start, holding only the old save file.
            string data = Directory.CreateTempSubdirectory("game").FullName;
            var save = new SaveData { TotalCoins = 500, CPS = 1000, LastUnlockedMinionIndex = 3 };
            save.AllMinionsIndexes.AddRange(new[] { 3, 2 });
            save.AllMinionsCellsIndexes.AddRange(new[] { 5, 9 });
            // The three achievement lists get one entry per AchievementsEnum value, so their
            // lengths match the enum.
            foreach (AchievementsEnum unused in System.Enum.GetValues(typeof(AchievementsEnum)))
            {
                save.AchievementsCurrLevelLst.Add(0);
                save.AchievementsCurrPointsLst.Add(0);
                save.AchievementsRewardAvailableLst.Add(false);
            }
#pragma warning disable SYSLIB0011
            // BinaryFormatter is marked obsolete in .NET, and its warning is silenced only around
            // this write.
            using (FileStream file = File.Create(Path.Combine(data, "savedata.dat")))
            {
                new BinaryFormatter().Serialize(file, save);
            }
#pragma warning restore SYSLIB0011

            Play.Start(data);
            Play.Run("wait 2");
            Assert.Equal(3, Play.Get<MinionsManager>().LastUnlockedMinion);
            // Each saved weapon is placed at its saved cell with its saved level: index 3 in cell
            // 5, index 2 in cell 9.
            Assert.Equal(new[] { (5, 3), (9, 2) }, Play.Weapons().Select(m => (m.GetCell().CellIndex, m.Index)));
            Assert.True(Play.Get<GameManager>().TotalCoins >= 500);
            // The weapons' spawns rebuild the rate, once (the file's CPS is not added to it).
            Assert.Equal((Engine.GameMath.GetCoinsAmountMinionProduce(3) + Engine.GameMath.GetCoinsAmountMinionProduce(2)) / 2, Play.Get<GameManager>().CoinsSec, 6);
            Play.NoExceptions();
        }

        [Fact]
        public void ATapReachesOnlyAButtonHandlerOnShowWithAGoodArgument()
        {
            Play.StartWith(("TutorialStep", (int)TutorialStep.Finished), ("Tickets", 60));
            Play.Run("wait 1");
            var game = Play.Get<GameManager>();
            string output = Play.Output(
                "tap SpecialOffer GiveRewardForGamerBundle", // a purchase reward: billing's alone
                "tap Purchaser OnSuccesfulPurchaseTicket 50",
                "tap LevelsManager OnClick_Collect", // its panel is closed
                "tap GoldPrestige OnClick_OpenPremiumPrestigePanel", // disabled below tier 7
                "tap ItemsCollection OnClick_OpenCategory 99999999999");
            // Each of the five taps is refused with one error line, and the checks below confirm
            // none of them changed tickets, gems, gold or level.
            Assert.Equal(5, output.Split('\n').Count(l => l.StartsWith("error:")));
            Assert.Equal(60, Play.Get<Tickets.Tickets>().GetTicketsCount());
            Assert.Equal(0, game.TotalGems);
            Assert.Equal(0, game.TotalGold);
            Assert.Equal(0, Levels.LevelsManager.Instance.GetCurrentLevel());
            Play.NoExceptions();
        }

        [Fact]
        public void AMistakeInTheInputPrintsOneLineAndTheGameGoesOn()
        {
            Play.Start();
            string output = Play.Output("jump", "tap NoSuchThing", "wait 1");
            // The unknown command and the unknown target each print one error, and the wait still
            // runs, so game time passes 1 s.
            Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("error:")));
            Assert.True(Time.time > 1f);
        }
    }
}
