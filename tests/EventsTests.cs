using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EventsTests
    {
        /// <summary>Starts on a save past the tutorial with the given prefs.</summary>
        static void StartWith(params (string key, int value)[] prefs)
        {
            Play.Start();
            PlayerPrefs.SetString("TotalCoins", "0");
            PlayerPrefs.SetInt("TutorialStep", 9);
            foreach (var p in prefs)
            {
                PlayerPrefs.SetInt(p.key, p.value);
            }
            PlayerPrefs.Save();
            Play.Start(Play.Data);
        }

        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        static GameEvents.GameEvent[] Boxes()
        {
            return Object.FindObjectsOfType<GameEvents.GameEvent>();
        }

        /// <summary>Lets the spawner offer only this kind (as the config does), runs out its timer, taps the box and closes the reward panel.</summary>
        static void DropAndOpen(GameEvents.EventType kind)
        {
            var spawner = Play.Get<GameEvents.BoxesSpawner>();
            foreach (GameEvents.EventType other in new[] { GameEvents.EventType.WeaponBox, GameEvents.EventType.MagnetBox, GameEvents.EventType.CoinsBox, GameEvents.EventType.SpeedBoostBox })
            {
                spawner.RemoveBox(other);
            }
            spawner.AddBox(kind);
            // A retry the spawner left pending (no kind qualified during a speed boost) would drop a second box.
            spawner.CancelInvoke("SpawnBox");
            SetField(spawner, "timer", 0f);
            Play.Run("wait 1");
            GameEvents.GameEvent box = Assert.Single(Boxes(), b => b.EventType == kind);
            Assert.False(box.transform.parent.GetComponent<Cell>().IsEmpty);
            Play.Run("tap " + box.name + " OnClick_Unbox", "wait 1", "tap VideoWatchedEffect OnClick_Close");
            Assert.DoesNotContain(Boxes(), b => b == box);
        }

        [Fact]
        public void EventBoxesDropAfterTheirTimerAndPayTheirReward()
        {
            StartWith(("LastUnlockedMinion", 5), ("AllMinionsCount", 4), ("AllMinionsCellsIndexes1", 1), ("AllMinionsCellsIndexes2", 2), ("AllMinionsCellsIndexes3", 3));
            Play.Run("wait 4");
            Play.Get<Clicker>().enabled = false; // no crates: the cells are the boxes' alone
            var spawner = Play.Get<GameEvents.BoxesSpawner>();
            Assert.InRange((float)Field(spawner, "timer"), 85f, 120f);

            DropAndOpen(GameEvents.EventType.MagnetBox);
            Assert.True(Play.Get<Tickets.MagnetMerge>().IsActivated());
            Minion[] before = Play.Weapons();
            Assert.Equal(4, before.Length);
            Play.Run("wait 5");
            Assert.Contains(before, m => m == null);

            double yields = Play.Weapons().Sum(m => m.GetProduceCoinsValue());
            double coins = Play.Get<GameManager>().TotalCoins;
            DropAndOpen(GameEvents.EventType.CoinsBox);
            Play.Run("wait 3");
            Assert.True(Play.Get<GameManager>().TotalCoins >= coins + 120 * yields);

            DropAndOpen(GameEvents.EventType.SpeedBoostBox);
            Assert.Equal(2f, Time.timeScale);
            Play.Run("wait 61");
            Assert.Equal(1f, Time.timeScale);


            DropAndOpen(GameEvents.EventType.WeaponBox);
            Play.Run("wait 12");
            Assert.Equal(18, (int)Field(Play.Get<GameEvents.WeaponBox.WeaponBoxManager>(), "spawnedWeaponCounter"));
            Play.NoExceptions();
        }
    }
}
