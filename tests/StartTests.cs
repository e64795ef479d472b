using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartRunsTheTutorialAndARestartKeepsTheGame()
        {
            Play.Start();
            Assert.Equal(TutorialStep.Welcome, Play.Get<TutorialManager>().currentStep);
            Assert.Contains("UIManager/TotalCoinsText: 0", Play.Run("show"));

            Play.Run("wait 12");
            TutorialStep step = Play.Get<TutorialManager>().currentStep;
            Assert.True(step > TutorialStep.Welcome);
            Assert.Equal(new[] { 1, 2 }, Play.Weapons().Select(m => m.GetCell().CellIndex));
            double coins = Play.Get<GameManager>().TotalCoins;
            Assert.True(coins > 0);

            Play.Restart();
            Play.Run("wait 1");
            Assert.Equal(step, Play.Get<TutorialManager>().currentStep);
            Assert.Equal(new[] { 1, 2 }, Play.Weapons().Select(m => m.GetCell().CellIndex));
            Assert.Equal(new[] { 0, 0 }, Play.Weapons().Select(m => m.Index));
            Assert.True(Play.Get<GameManager>().TotalCoins >= coins);
            Play.NoExceptions();
        }
    }
}
