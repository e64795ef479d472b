/*
 * Checks the timed and paid extras that sit on top of the merge board: event boxes and their
 * spawners, the gem storm, the piñata, the golden finger, the ticket boosts, the pick-a-box
 * minigame, double coins and the ticket videos. Rather than waiting countdowns out, the tests
 * write private timers with SetField and read them with Play.Field, so a step that takes minutes
 * in play runs in a second or two. DropAndOpen reduces BoxesSpawner to a single kind, forces a
 * drop, then taps the box and closes its reward panel. The calling test checks the effect. Most
 * tests disable Clicker so that crates do not take the cells the boxes need.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EventsTests
    {
        /// <summary>Starts on a save past the tutorial with the given prefs.</summary>
        static void StartWith(params (string key, int value)[] prefs)
        {
            // The tutorial pref is put ahead of the caller's prefs, so a call with no arguments
            // still starts past the tutorial.
            Play.StartWith(new[] { ("TutorialStep", 9) }.Concat(prefs).ToArray());
        }

        static void SetField(object target, string name, object value)
        {
            // The lookup covers both public and non-public instance fields. A wrong name makes
            // GetField return null, and the SetValue call then throws, so a renamed field fails
            // the test at once.
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        /// <summary>
        /// FindObjectsOfType returns only active loaded objects, so an opened or drained box drops
        /// out of this list.
        /// </summary>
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
                // All four kinds are removed before the wanted one is added back, so whichever
                // kind was offered before cannot drop instead.
                spawner.RemoveBox(other);
            }
            spawner.AddBox(kind);
            // A retry the spawner left pending (no kind qualified during a speed boost) would drop a second box.
            spawner.CancelInvoke("SpawnBox");
            // A zero timer makes the spawner drop on its next update, and the one-second wait
            // covers that update.
            SetField(spawner, "timer", 0f);
            Play.Run("wait 1");
            // The predicate form requires exactly one box of the requested kind.
            GameEvents.GameEvent box = Assert.Single(Boxes(), b => b.EventType == kind);
            // The box sits under a Cell, and that cell counts as occupied while the box is there.
            Assert.False(box.transform.parent.GetComponent<Cell>().IsEmpty);
            Play.Run("tap " + box.name + " OnClick_Unbox", "wait 1", "tap VideoWatchedEffect OnClick_Close");
            // The reward panel is closed through VideoWatchedEffect, and then the tapped box must
            // be gone.
            Assert.DoesNotContain(Boxes(), b => b == box);
        }

        [Fact]
        public void EventBoxesDropAfterTheirTimerAndPayTheirReward()
        {
            StartWith(("LastUnlockedMinion", 5), ("AllMinionsCount", 4), ("AllMinionsCellsIndexes1", 1), ("AllMinionsCellsIndexes2", 2), ("AllMinionsCellsIndexes3", 3));
            // The board is four weapons from the save. The spawner's timer is read after 4 s of
            // play.
            Play.Run("wait 4");
            Play.Get<Clicker>().enabled = false; // no crates: the cells are the boxes' alone
            Play.Get<GameEvents.WeaponBox.WeaponBoxSpawner>().enabled = false; // nor its own weapon box, 60 s after start
            var spawner = Play.Get<GameEvents.BoxesSpawner>();
            // After that time the box timer must be somewhere between 85 and 120 s.
            Assert.InRange((float)Play.Field<object>(spawner, "timer"), 85f, 120f);

            DropAndOpen(GameEvents.EventType.MagnetBox);
            Assert.True(Play.Get<Tickets.MagnetMerge>().IsActivated());
            Minion[] before = Play.Weapons();
            Assert.Equal(4, before.Length);
            Play.Run("wait 5");
            // Within 5 s of the magnet starting, at least one of the four weapons has been
            // destroyed. Unity's == reports it as null.
            Assert.Contains(before, m => m == null);

            // The yields are summed before the coins box opens. The box must then pay at least 120
            // times that sum.
            double yields = Play.Weapons().Sum(m => m.GetProduceCoinsValue());
            double coins = Play.Get<GameManager>().TotalCoins;
            DropAndOpen(GameEvents.EventType.CoinsBox);
            Play.Run("wait 3");
            Assert.True(Play.Get<GameManager>().TotalCoins >= coins + 120 * yields);

            SetField(Play.Get<GameEvents.SpeedBoost.SpeedBoostManager>(), "speedBoostDuration", 6); // 120 s boost, shortened to 6 real seconds
            DropAndOpen(GameEvents.EventType.SpeedBoostBox);
            // The boost doubles Time.timeScale. With its 6 s length it still holds at 5 s and has
            // ended by 6.5 s.
            Assert.Equal(2f, Time.timeScale);
            Play.Run("wait 5");
            Assert.Equal(2f, Time.timeScale);
            Play.Run("wait 1.5");
            Assert.Equal(1f, Time.timeScale);

            DropAndOpen(GameEvents.EventType.WeaponBox);
            Play.Run("wait 12");
            // About 12 s after the weapon box is opened, WeaponBoxManager's counter stands at 18.
            Assert.Equal(18, (int)Play.Field<object>(Play.Get<GameEvents.WeaponBox.WeaponBoxManager>(), "spawnedWeaponCounter"));
            Play.NoExceptions();
        }

        [Fact]
        public void AnUntouchedBoxDrainsAndGoesAndTheFirstWeaponBoxAtTierThreeOpensFreeOrForTwoTickets()
        {
            StartWith(("LastUnlockedMinion", 2));
            Play.Get<Clicker>().enabled = false;
            var minions = Play.Get<MinionsManager>();
            minions.SpawnMinionExecute(Play.Cell(0), Play.Cell(0).transform, 2, 0f, true);
            minions.SpawnMinionExecute(Play.Cell(1), Play.Cell(1).transform, 2, 0f, true);
            // Merging the two tier-2 weapons reaches tier 3. Closing that discovery screen drops
            // the weapon box that this test then watches drain.
            Play.Run("wait 0.6", "drag Cell0 Cell1", "wait 1.6", "tap DiscoveredCloseButton", "wait 5");
            GameEvents.GameEvent box = Assert.Single(Boxes());
            Assert.Equal(GameEvents.EventType.WeaponBox, box.EventType);
            Image bar = (Image)Play.Field<object>(box.GetComponent<GameEvents.DestroyBoxSlider>(), "progressbar");
            // The box's progress bar, 5 s after it appears, must be roughly half drained.
            Assert.InRange(bar.fillAmount, 0.4f, 0.6f);
            Play.Run("wait 6");
            Assert.Empty(Boxes());
            // A destroyed Unity object compares equal to null, so either a detached box or a
            // destroyed one passes.
            Assert.True(box.transform.parent == null || box == null);
            // After 6 s more the box has gone unopened, and only the merged weapon is on the
            // board.
            Assert.Single(Play.Weapons());

            var spawner = Play.Get<GameEvents.BoxesSpawner>();
            // With the magnet and coins kinds removed, the forced drop below is limited to the
            // kinds still offered.
            spawner.RemoveBox(GameEvents.EventType.MagnetBox);
            spawner.RemoveBox(GameEvents.EventType.CoinsBox);
            SetField(spawner, "timer", 0f);
            Play.Run("wait 1");
            box = Assert.Single(Boxes());
            Play.Run("tap " + box.name + " OnClick_Unbox", "wait 1");
            // The unboxing panel shows its free part, and the ticket buttons below are tried
            // against it.
            Assert.True(((GameObject)Play.Field<object>(Play.Get<GameEvents.GameEvents>(), "freePart")).activeInHierarchy);
            var tickets = Play.Get<Tickets.Tickets>();
            tickets.DecreaseTicketsCount(tickets.GetTicketsCount() - 1); // one ticket: the discovery's
            Play.Run("tap GameEvents OnClick_GetForTickets");
            // Holding one ticket, the tickets button takes nothing. The second try, with two
            // tickets, spends both.
            Assert.Equal(1, tickets.GetTicketsCount());
            tickets.AddTickets(1);
            Play.Run("tap GameEvents OnClick_GetForTickets", "wait 1", "tap VideoWatchedEffect OnClick_Close", "wait 9");
            Assert.Equal(0, tickets.GetTicketsCount());
            // Nine seconds after that paid opening, all 16 cells hold weapons.
            Assert.Equal(16, Play.Weapons().Length);
            Play.NoExceptions();
        }

        [Fact]
        public void ABoxRetriedOntoAFullBoardDropsOnceACellIsFree()
        {
            // The save puts 15 weapons in cells 1 to 15 and leaves only cell 0 free.
            StartWith(new[] { ("LastUnlockedMinion", 5), ("AllMinionsCount", 15) }.Concat(Enumerable.Range(0, 15).Select(i => ("AllMinionsCellsIndexes" + i, i + 1))).ToArray());
            Play.Get<Clicker>().enabled = false;
            var spawner = Play.Get<GameEvents.BoxesSpawner>();
            foreach (GameEvents.EventType kind in new[] { GameEvents.EventType.WeaponBox, GameEvents.EventType.MagnetBox, GameEvents.EventType.CoinsBox })
            {
                spawner.RemoveBox(kind);
            }
            spawner.AddBox(GameEvents.EventType.SpeedBoostBox); // the config offers only the speed box
            Play.Run("wait 3.1");
            Time.timeScale = 2; // a speed boost runs: no kind qualifies, the spawn is retried 2 s later
            // With the timer zeroed while timeScale is 2, the spawn has to take the retry path.
            SetField(spawner, "timer", 0f);
            Play.Run("wait 0.1");
            Time.timeScale = 1;
            // "key B" fills cell 0 before the retry fires, so the retried spawn meets a full board
            // and no box appears.
            Play.Run("key B", "wait 2.1");
            Assert.Empty(Boxes());
            Play.Run("drag Cell1 Cell2", "wait 1");
            // The drag empties Cell1, and the pending box then drops into that cell.
            Assert.Equal(1, Assert.Single(Boxes()).transform.parent.GetComponent<Cell>().CellIndex);
            Play.NoExceptions();
        }

        [Fact]
        public void OnAFullBoardTheFreeWeaponBoxAtTierThreeIsSkippedButTheCloseRunsAndBoxesStart()
        {
            StartWith(("LastUnlockedMinion", 2));
            Play.Get<Clicker>().enabled = false;
            var minions = Play.Get<MinionsManager>();
            for (int i = 0; i < 16; i++)
            {
                // Cells 0 and 1 get tier 2 and the other 14 cells get tier 1, so all 16 cells are
                // full.
                minions.SpawnMinionExecute(Play.Cell(i), Play.Cell(i).transform, i < 2 ? 2 : 1, 0f, true);
            }
            // The merge frees cell 0, and "key B" fills it again before the discovery screen is
            // closed. The free weapon box therefore has no cell to land in.
            Play.Run("wait 3.1", "drag Cell0 Cell1", "wait 1.6", "key B", "tap DiscoveredCloseButton", "wait 1");
            Assert.Empty(Boxes());
            Assert.Equal(1, Play.Get<Tickets.Tickets>().GetTicketsCount());
            // The close still grants its ticket and switches the box spawner on, even though no
            // box dropped.
            Assert.True(Play.Field<bool>(Play.Get<GameEvents.BoxesSpawner>(), "activated"));
            Play.NoExceptions();
        }

        [Fact]
        public void TheTwoInOneBoxComesPastTierFiveWithNoTicketsAndTheWeaponBoxWhenNoPairIsLeft()
        {
            StartWith(("LastUnlockedMinion", 6), ("AllMinionsCount", 2), ("AllMinionsCellsIndexes0", 0), ("AllMinionsCellsIndexes1", 1));
            Play.Get<Clicker>().enabled = false;
            Play.Run("wait 3");
            var twoInOne = Play.Get<GameEvents.TwoInOne.TwoInOneBoxSpawner>();
            var weaponSpawner = Play.Get<GameEvents.WeaponBox.WeaponBoxSpawner>();
            // Three seconds after loading, the two-in-one timer must be between 80 and 90 s and
            // the weapon box timer between 50 and 60 s.
            Assert.InRange((float)Play.Field<object>(twoInOne, "timer"), 80f, 90f);
            Assert.InRange((float)Play.Field<object>(weaponSpawner, "timer"), 50f, 60f);
            var tickets = Play.Get<Tickets.Tickets>();
            tickets.AddTickets(1);
            SetField(twoInOne, "timer", 0f);
            SetField(weaponSpawner, "timer", 0f);
            Play.Run("wait 1");
            // With both timers at zero, nothing drops while a ticket is held and a same-tier pair
            // is on the board.
            Assert.Empty(Boxes()); // a ticket held, and a pair of tier 1 on the board
            tickets.DecreaseTicketsCount(1);
            // Removing the ticket and merging the pair clears both conditions, so each spawner
            // drops its box.
            Play.Run("drag Cell0 Cell1", "wait 2");
            GameEvents.GameEvent[] boxes = Boxes();
            // The kinds are sorted so the check does not depend on the order FindObjectsOfType
            // returns them in.
            Assert.Equal(new[] { GameEvents.EventType.TicketsBox, GameEvents.EventType.WeaponBox }, boxes.Select(b => b.EventType).OrderBy(t => t));
            Play.Run("tap " + boxes.First(b => b.EventType == GameEvents.EventType.TicketsBox).name + " OnClick_Unbox", "wait 2");
            Assert.Equal(2, tickets.GetTicketsCount());
            // Opening the tickets box adds two tickets, and the two-in-one timer starts counting
            // again from between 85 and 90 s.
            Assert.InRange((float)Play.Field<object>(twoInOne, "timer"), 85f, 90f);
            Play.NoExceptions();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnOpenedOrDrainedBoxFreesItsCellOnceSoACrateLandingThereKeepsIt(bool open)
        {
            // Cell 0 is the only free cell, so the free first box has to land there.
            StartWith(new[] { ("LastUnlockedMinion", 5), ("AllMinionsCount", 15) }.Concat(Enumerable.Range(0, 15).Select(i => ("AllMinionsCellsIndexes" + i, i + 1))).ToArray());
            Play.Get<Clicker>().enabled = false;
            Play.Get<GameEvents.BoxesSpawner>().DropFirstBoxForFree();
            // The box is either tapped open or left for 10.1 s to drain. Two "key B" steps follow,
            // each with a one-second wait.
            Play.Run(open ? "tap " + Assert.Single(Boxes()).name + " OnClick_Unbox" : "wait 10.1", "key B", "wait 1", "key B", "wait 1");
            // Exactly one crate must end up in cell 0. Freeing the cell a second time would let
            // the second step land there too.
            Assert.Single(Play.Cell(0).GetComponentsInChildren<Crate>());
            Play.NoExceptions();
        }

        [Fact]
        public void AGemStormFallsAfterItsCountdownAndATappedGemPaysOne()
        {
            StartWith();
            var rain = Play.Get<GemsRain.GemsRain>();
            // The storm's first interval is 180 s, and the screen countdown has begun ticking down
            // from 03:00.
            Assert.Equal(180f, (float)Play.Field<object>(rain, "timer")); // MoreStorms' first interval
            Assert.Contains("X-COINS STORM IN 02:5", Play.Run("show"));
            // Setting 179.5 s out of 180 leaves half a second before the gems start to fall.
            SetField(rain, "currTimer", 179.5f);
            Play.Run("wait 4.5");
            GemsRain.FallingGem[] gems = Object.FindObjectsOfType<GemsRain.FallingGem>();
            Assert.Equal(15, gems.Length);
            double before = Play.Get<GameManager>().TotalGems;
            Play.Run("tap " + gems[3].name + " OnClick_Collect", "wait 0.1");
            Assert.Equal(before + 1, Play.Get<GameManager>().TotalGems);
            // Tapping one of the 15 gems pays one gem and removes that gem, leaving 14.
            Assert.Equal(14, Object.FindObjectsOfType<GemsRain.FallingGem>().Length);
            Play.Run("wait 6.5");
            Assert.Empty(Object.FindObjectsOfType<GemsRain.FallingGem>());
            // Once the remaining gems are gone, the countdown is running again from near zero.
            Assert.InRange((float)Play.Field<object>(rain, "currTimer"), 0f, 8f); // counting again
            Play.NoExceptions();
        }

        [Fact]
        public void APinataOpensWhenNoPanelIsOpenBurstsInSevenTapsAndDoublesTheSpeedThenAllIsBack()
        {
            StartWith();
            var pinata = Play.Get<Pinata.Pinata>();
            var timer = Play.Get<Pinata.Timer>();
            var music = GameObject.Find("Music").GetComponent<AudioSource>();
            var gm = Play.Get<GameManager>();
            Assert.Contains("Piñata time 02:5", Play.Run("show"));
            ((GameObject)Play.Field<object>(Play.Get<DailyReward.OpenDailyReward>(), "dailyRewardPanel")).SetActive(true); // a screen open
            SetField(timer, "currTimer", 180f);
            Play.Run("wait 1");
            Assert.False((bool)Play.Field<object>(pinata, "canTap"));
            ((GameObject)Play.Field<object>(Play.Get<DailyReward.OpenDailyReward>(), "dailyRewardPanel")).SetActive(false); // its close button's animation
            Play.Run("wait 0.5");
            Play.NoExceptions();
            // Half a second after the panel closes, the piñata becomes tappable.
            Assert.True((bool)Play.Field<object>(pinata, "canTap"));
            for (int n = 0; n < 7; n++)
            {
                Play.Run("tap Pinata OnTap_Pinata", "wait 0.2");
            }
            Play.Run("wait 2.5");
            double gems = gm.TotalGems;
            Play.Run("tap Pinata OnClick_TapToContinue", "wait 1");
            // After seven taps and "continue", the game runs at double speed with music pitch 1.5,
            // and 10 gems have been paid.
            Assert.Equal(2f, Time.timeScale);
            Assert.Equal(1.5f, music.pitch);
            Assert.Equal(gems + 10, gm.TotalGems);
            Assert.StartsWith("Piñata x2: 18", ((Text)Play.Field<object>(pinata, "timerText")).text);
            pinata.CancelInvoke("EndTimeSpeed"); // 40 s at double speed: 20 s, cut short
            pinata.Invoke("EndTimeSpeed", 1f);
            Play.Run("wait 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, music.pitch);
            // The second interval is 240 s, and the timer restarts near zero.
            Assert.Equal(240f, (float)Play.Field<object>(timer, "timer")); // the second interval
            Assert.InRange((float)Play.Field<object>(timer, "currTimer"), 0f, 1f);

            SetField(timer, "currTimer", 240f);
            Play.Run("wait 0.5");
            for (int n = 0; n < 7; n++)
            {
                Play.Run("tap Pinata OnTap_Pinata");
            }
            Play.Run("wait 2.5", "tap Pinata OnClick_WatchVideoToDoublePinata", "wait 1");
            Assert.Equal(2f, Time.timeScale);
            // In the second round the video choice pays 20 gems, making 30 with the first round's
            // 10, and the timer text starts near 40 s.
            Assert.Equal(gems + 30, gm.TotalGems);
            Assert.StartsWith("Piñata x2: 39", ((Text)Play.Field<object>(pinata, "timerText")).text);
            pinata.CancelInvoke("EndTimeSpeed");
            pinata.Invoke("EndTimeSpeed", 1f);
            Play.Run("wait 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, music.pitch);
            Play.NoExceptions();
        }

        [Fact]
        public void TheStickyFingerBoxGivesTheGoldenFingerForFreeWhichClicksForFiveMinutesAcrossARestart()
        {
            StartWith();
            Play.Run("wait 30");
            GameObject box = GameObject.Find("StickyFingerBox(Clone)");
            // Thirty seconds after loading, the sticky finger box occupies a cell.
            Assert.False(box.transform.parent.GetComponent<Cell>().IsEmpty);
            Play.Run("tap StickyFingerBox(Clone)", "wait 1");
            var finger = Play.Get<GoldenFinger>();
            Assert.True(finger.StartPanel.activeSelf);
            Assert.Null(GameObject.Find("StickyFingerBox(Clone)"));
            Play.Run("tap GoldenFinger OnClick_TryForFree", "wait 1");
            Assert.True(finger.IsForFreeActivated());
            Assert.True(finger.GoldenFingerOnClicker.activeSelf);
            // One second after the free trial starts, five minutes show as 4:58.
            Assert.Equal("4:58", finger.TimerText.text);

            Play.Restart();
            Play.Run("wait 0.1");
            finger = Play.Get<GoldenFinger>();
            Assert.True(finger.IsForFreeActivated());
            Assert.True(finger.GoldenFingerOnClicker.activeSelf);
            // After the restart the trial is still active and its countdown carries on near five
            // minutes.
            Assert.StartsWith("4:5", finger.TimerText.text);
            Play.Run("pause");
            // The end time is stored in the pref as DateTime.ToBinary text, and this value puts it
            // one second in the past.
            PlayerPrefs.SetString("GoldenFingerTimeToEnd", System.DateTime.Now.AddSeconds(-1).ToBinary().ToString()); // its end passes while paused
            Play.Run("resume", "wait 0.5");
            // On resume the trial has ended: the end panel shows and the clicker effect is off.
            Assert.False(finger.IsForFreeActivated());
            Assert.True(finger.EndPanel.activeSelf);
            Assert.False(finger.GoldenFingerOnClicker.activeSelf);
            Play.NoExceptions();
        }

        [Fact]
        public void FasterDropsCostATicketHalveTheDropIntervalForFiveMinutesAndSurviveARestart()
        {
            StartWith();
            var tickets = Play.Get<Tickets.Tickets>();
            var faster = Play.Get<Tickets.FasterWeaponDrop>();
            // The drop interval is read before buying, to compare with the halved value and then
            // the restored one.
            float interval = (float)Play.Field<object>(Play.Get<Clicker>(), "_destinationSeconds");
            faster.OnClick_Activate(); // its buy button; Tickets holds four OnClick_Activate
            Assert.False(faster.IsActivated()); // no ticket
            tickets.AddTickets(1);
            faster.OnClick_Activate();
            Play.Run("wait 1");
            Assert.True(faster.IsActivated());
            Assert.Equal(0, tickets.GetTicketsCount());
            Assert.Equal(interval / 2, (float)Play.Field<object>(Play.Get<Clicker>(), "_destinationSeconds"), 3);
            // About one second into the boost, its five-minute timer reads between 298 and 299.5
            // s.
            Assert.InRange((float)Play.Field<object>(faster, "timer"), 298f, 299.5f);

            Play.Restart();
            faster = Play.Get<Tickets.FasterWeaponDrop>();
            Assert.True(faster.IsActivated());
            // After the restart the boost is still active and its timer has kept counting down.
            Assert.InRange((float)Play.Field<object>(faster, "timer"), 297f, 299f);
            SetField(faster, "timer", 0.5f);
            Play.Run("wait 1");
            Assert.False(faster.IsActivated());
            // Once the timer runs out, the drop interval returns to its original value.
            Assert.Equal(interval, (float)Play.Field<object>(Play.Get<Clicker>(), "_destinationSeconds"), 3);
            Play.NoExceptions();
        }

        [Fact]
        public void PickABoxShowsThePickedCoinsTriplesThemForAVideoAndCollectAddsThem()
        {
            StartWith(("AllMinionsCount", 2), ("AllMinionsCellsIndexes0", 0), ("AllMinionsCellsIndexes1", 5));
            Play.Run("tap DeactivateGOWithDelay OnClick_Activate Game", "wait 1.5"); // a scene button opens the minigame
            var reward = Play.Get<PickABoxMinigame.CoinsReward>();
            var gm = Play.Get<GameManager>();
            Assert.True(gm.CoinsSec > 0);
            PickABoxMinigame.Box[] boxes = reward.GetComponentsInChildren<PickABoxMinigame.Box>();
            // Dividing each box's reward by CoinsSec gives 40, 50 and 60, whichever box holds
            // which.
            Assert.Equal(new[] { 40d, 50d, 60d }, boxes.Select(b => (double)b.GetRewardValue() / gm.CoinsSec).OrderBy(f => f));
            double picked = (double)boxes[1].GetRewardValue();
            Play.Run("tap Game/Box1", "wait 1");
            Text amount = (Text)Play.Field<object>(reward, "rewardAmountText");
            Assert.True(amount.gameObject.activeSelf);
            Assert.Equal(Utilities.NiceCurrencyFormat(picked, 2), amount.text);
            Play.Run("tap Game OnClick_Watch", "wait 1");
            Assert.Equal(Utilities.NiceCurrencyFormat(picked * 3, 2), amount.text);
            Assert.Equal("HERE ARE YOUR COINS!", ((Text)Play.Field<object>(reward, "_watchAdText")).text);
            double coins = gm.TotalCoins;
            Play.Run("tap Game OnClick_Close", "wait 2.5");
            // Collecting adds three times the picked amount. The upper bound leaves room for up to
            // 5 × CoinsSec earned alongside it.
            Assert.InRange(gm.TotalCoins - coins, picked * 3, picked * 3 + 5 * gm.CoinsSec);
            Play.Run("tap DeactivateGOWithDelay OnClick_Activate Game", "wait 1.5"); // the next round: no close before a pick
            // In a new round, closing before any box is picked must print an error.
            Assert.Contains("error:", Play.Output("tap Game OnClick_Close"));
            Play.NoExceptions();
        }

        [Fact]
        public void DoubleCoinsDoublesEveryYieldForItsTimeVideosAddTimeKeptAcrossARestartAndTheEndOffersTenMoreMinutes()
        {
            StartWith(("AllMinionsCount", 2), ("AllMinionsCellsIndexes0", 0), ("AllMinionsCellsIndexes1", 5));
            Play.Get<Clicker>().enabled = false;
            var x2 = Play.Get<DoubleCoinsProduction>();
            x2.SetX2BoostLength(120); // the config's default, which comes when the download has failed
            Play.Run("wait 1");
            Minion weapon = Play.Weapons()[0];
            double yield = weapon.GetProduceCoinsValue();
            Play.Run("tap DoubleCoinsProduction OnClick_Watch", "wait 2");
            Assert.True(x2.IsActivated());
            Assert.Equal(2 * yield, weapon.GetProduceCoinsValue());
            // The first video starts two hours, which show as 1h:59m a couple of seconds later.
            // The second video brings the total to 3h:59m.
            Assert.Equal("1h:59m", x2.TimerText.text);
            Play.Run("tap DoubleCoinsProduction OnClick_Watch", "wait 2");
            Assert.Equal("3h:59m", x2.TimerText.text);
            // The slider is the time left over 24 hours, so just under four hours gives a fill
            // just below 4/24.
            Assert.InRange(x2.TimerSliderImg.fillAmount, 3.9f / 24, 4f / 24);
            SetField(x2, "timeToEffectEnd", System.DateTime.Now.AddHours(23));
            Play.Run("tap DoubleCoinsProduction OnClick_Watch", "wait 2");
            // Starting from 23 h left, another video stops at 24 h and hides the watch button.
            Assert.Equal("23h:59m", x2.TimerText.text); // 24 h at most
            Assert.False(x2.WatchBtnGO.activeSelf);

            Play.Restart();
            Play.Run("wait 21"); // the extend offer waits 20 s after the level loads
            x2 = Play.Get<DoubleCoinsProduction>();
            Assert.True(x2.IsActivated());
            // After the restart the effect is still active with its time intact.
            Assert.Equal("23h:59m", x2.TimerText.text);
            SetField(x2, "timeToEffectEnd", System.DateTime.Now.AddSeconds(25)); // the real clock, near the end
            Play.Run("wait 0.5");
            var extend = Play.Get<Tickets.ExtendBonusForVideo>();
            Assert.True(((GameObject)Play.Field<object>(extend, "panel")).activeSelf);
            // The description names the effect and starts the red seconds with "2" for the roughly
            // 24 s left.
            Assert.StartsWith("X2 BOOST WILL END IN: <color=#FB2020>2", ((Text)Play.Field<object>(extend, "descriptionText")).text);
            Play.Run("tap ExtendBonusForVideo OnClick_WatchVideo", "wait 1");
            // Watching the offer's video leaves ten minutes on the clock and closes the panel.
            Assert.Equal("0h:10m", x2.TimerText.text);
            Assert.False(((GameObject)Play.Field<object>(extend, "panel")).activeSelf);
            Play.NoExceptions();
        }

        [Fact]
        public void TicketVideosGiveOneUpToFiveThenLockForThreeHoursAcrossARestart()
        {
            StartWith();
            var tickets = Play.Get<Tickets.Tickets>();
            GameObject claimPanel = (GameObject)Play.Field<object>(Play.Get<Tickets.ClaimTicketsEffect>(), "watchedPanelResult");
            for (int n = 1; n <= 5; n++)
            {
                Play.Run("tap Tickets OnClick_Watch", "wait 1.2");
                Assert.True(claimPanel.activeSelf);
                Play.Run("tap Tickets OnClick_Nice", "wait 1.6"); // its button, in the panel
                // Each of the first five videos shows the claim panel, and its button adds one
                // ticket.
                Assert.Equal(n, tickets.GetTicketsCount());
            }
            Play.Run("tap Tickets OnClick_Watch", "wait 1.2");
            // A sixth video shows no claim panel.
            Assert.False(claimPanel.activeSelf);

            Play.Restart();
            Play.Run("wait 0.6");
            var video = Play.Get<Tickets.TicketForVideo>();
            Assert.Equal(5, Play.Get<Tickets.Tickets>().GetTicketsCount());
            Assert.Equal(0, (int)Play.Field<object>(video, "availableTickets"));
            // After the restart no videos are available, and the lock reads just under three
            // hours.
            Assert.StartsWith("2h:59m:5", ((Text)Play.Field<object>(video, "timerText")).text);
            Play.Run("tap Tickets OnClick_Watch", "wait 1.2");
            Assert.False(((GameObject)Play.Field<object>(Play.Get<Tickets.ClaimTicketsEffect>(), "watchedPanelResult")).activeSelf);
            SetField(video, "timeToAllowUserWatchVideoForTicket", System.DateTime.Now); // three hours on
            Play.Run("wait 0.1");
            // Setting the unlock time to now brings back all five videos within 0.1 s.
            Assert.Equal(5, (int)Play.Field<object>(video, "availableTickets"));
            Play.NoExceptions();
        }

        [Fact]
        public void FiveTicketsFastForwardTimeAndOneMagnetsPairsTogetherForFiveMinutesAcrossARestartWithAnExtendOffer()
        {
            // Two weapons at cells 0 and 5 have no tier pref and merge. The one at cell 9 is saved
            // at tier 1.
            StartWith(("AllMinionsCount", 3), ("AllMinionsCellsIndexes0", 0), ("AllMinionsCellsIndexes1", 5), ("AllMinionsIndexes2", 1), ("AllMinionsCellsIndexes2", 9));
            Play.Get<Clicker>().enabled = false;
            var tickets = Play.Get<Tickets.Tickets>();
            var gm = Play.Get<GameManager>();
            tickets.AddTickets(5);
            var magnet = Play.Get<Tickets.MagnetMerge>();
            magnet.OnClick_Activate();
            // Activating the magnet costs one ticket, so five become four.
            Assert.Equal(4, tickets.GetTicketsCount());
            Play.Run("wait 4.5");
            // Within 4.5 s the magnet has merged the pair, leaving two tier-1 weapons.
            Assert.Equal(new[] { 1, 1 }, Play.Weapons().Select(m => m.Index));
            Assert.InRange((float)Play.Field<object>(magnet, "timer"), 295f, 296f);

            double coins = gm.TotalCoins;
            Play.Get<Tickets.FastForwardTime>().OnClick_Activate();
            // With only four tickets, fast-forward takes nothing and pays nothing.
            Assert.Equal(4, tickets.GetTicketsCount()); // 5 needed
            Assert.Equal(coins, gm.TotalCoins);
            tickets.AddTickets(1);
            double yields = Play.Weapons().Sum(m => m.GetProduceCoinsValue());
            Play.Get<Tickets.FastForwardTime>().OnClick_Activate();
            Assert.Equal(0, tickets.GetTicketsCount());
            // With five tickets, fast-forward spends them all and pays 22200 times the summed
            // yields.
            Assert.Equal(coins + yields * 22200, gm.TotalCoins);

            Play.Restart();
            Play.Run("wait 21"); // the extend offer waits 20 s after the level loads
            magnet = Play.Get<Tickets.MagnetMerge>();
            Assert.True(magnet.IsActivated());
            // After the restart the magnet is still active, with its timer about 21 s lower.
            Assert.InRange((float)Play.Field<object>(magnet, "timer"), 273f, 275f);
            SetField(magnet, "timer", 25f);
            Play.Run("wait 0.5");
            var extend = Play.Get<Tickets.ExtendBonusForVideo>();
            Assert.True(((GameObject)Play.Field<object>(extend, "panel")).activeSelf);
            Assert.StartsWith("MAGNET WILL END IN: <color=#FB2020>24", ((Text)Play.Field<object>(extend, "descriptionText")).text);
            Play.Run("tap ExtendBonusForVideo OnClick_WatchVideo", "wait 1");
            // The magnet had 24.5 s left after the wait and 1 s passes after the video, so the
            // 623–624 s range fits about 600 s added.
            Assert.InRange((float)Play.Field<object>(magnet, "timer"), 623f, 624f);
            Play.NoExceptions();
        }
    }
}
