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
            Assert.Equal(new[] { (1, 0), (2, 0) }, Play.Weapons().Select(m => (m.GetCell().CellIndex, m.Index)));
            Play.Run("drag Cell1 Cell2");
        }

        /// <summary>A finished tutorial (saved step) on a fresh save.</summary>
        static void StartFinished()
        {
            Play.Start();
            PlayerPrefs.SetInt("TutorialStep", (int)TutorialStep.Finished);
            Play.Restart();
            Play.Run("wait 0.1");
        }

        static Cell Cell(int i) => Play.Get<Map>().Cells[i];

        [Fact]
        public void TutorialRunsFromWelcomeToFinishedWithTheHud()
        {
            PlayToFirstMerge();
            Assert.Equal(new[] { (2, 1) }, Play.Weapons().Select(m => (m.GetCell().CellIndex, m.Index)));
            Assert.Equal(2 * Engine.GameMath.GetCoinsAmountMinionProduce(0) + Engine.GameMath.GetCoinsAmountMinionProduce(1), Play.Get<GameManager>().TotalCoins, 6);
            Play.Run("wait 1.6");
            Assert.Contains("NameText: 2. Revolver", Play.Run("show"));
            Play.Run("tap DiscoveredCloseButton", "wait 7");
            Assert.Equal(TutorialStep.DisplayAnimation, Play.Get<TutorialManager>().currentStep);
            Assert.Contains("TutorialManager/AnimationPanel: [open]", Play.Run("show"));
            Play.Run("tap NextButton", "wait 1");
            var tutorial = Play.Get<TutorialManager>();
            var ui = Play.Get<UIManager>();
            Assert.Equal(TutorialStep.Finished, tutorial.currentStep);
            Assert.DoesNotContain("AnimationPanel", Play.Run("show"));
            Assert.True(tutorial.UpgradesButtonGO.activeInHierarchy && ui.TotalCoinsGO.activeInHierarchy && ui.TotalGemsGO.activeInHierarchy);
            Play.NoExceptions();
        }

        [Fact]
        public void WeaponsDropAfterTheTutorialEvenFromARestartAndAFullBoardStopsTheTimer()
        {
            PlayToFirstMerge();
            Play.Run("wait 1.6", "tap DiscoveredCloseButton", "wait 1");
            Play.Restart();
            Play.Run("wait 7", "tap NextButton", "wait 9");
            Assert.Equal(2, Play.Weapons().Length);
            Assert.Equal(0, Play.Weapons().Single(m => m.GetCell().CellIndex != 2).Index);

            while (Play.Get<Map>().IsFreeCellAvailable())
            {
                Play.Run("key B");
            }
            foreach (Crate crate in Object.FindObjectsOfType<Crate>())
            {
                crate.OnClick_Unbox();
            }
            Play.Run("wait 9");
            Assert.Equal(16, Play.Weapons().Length);
            Assert.Equal(1f, Play.Get<Clicker>().SliderImg.fillAmount);
            Minion[] level0 = Play.Weapons().Where(m => m.Index == 0).ToArray();
            int freed = level0[0].GetCell().CellIndex;
            Play.Run($"drag Cell{freed} Cell{level0[1].GetCell().CellIndex}", "wait 4");
            Assert.Equal(15, Play.Weapons().Length);
            Play.Run("wait 4.5");
            Assert.Equal(16, Play.Weapons().Length);
            Assert.NotNull(Cell(freed).Item);
            Play.NoExceptions();
        }
    }
}
