/*
 * Exercises the game's remote configuration, consent panel, notifications, settings, ads and
 * reward boxes end to end, by driving a running game through Play's text commands and reading back
 * its components, log and saved files. xUnit creates a fresh instance for each test, so the
 * constructor redirects console output and Dispose restores it and clears the two environment
 * variables the tests set. Config tests point UNITY_WWW_HOST at a local ConfigServer, start or
 * restart the game and then call WaitForConfig, because the download runs in real time and must
 * finish before any value is checked. Discover prepares a merge that the box tests build on.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Configuration;
using GameEvents;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ServicesTests : IDisposable
    {
        /// <summary>
        /// Receives everything written to Console.Out while a test runs, so game output stays out
        /// of the runner's console.
        /// </summary>
        readonly StringWriter log = new StringWriter();
        /// <summary>
        /// The writer that was current before the test; Dispose puts it back.
        /// </summary>
        readonly TextWriter console = Console.Out;

        public ServicesTests()
        {
            Console.SetOut(log);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            // Clearing these keeps a server URL or region set by one test from leaking into the
            // next test's start.
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
            Environment.SetEnvironmentVariable("PRECISE_LOCALE_REGION", null);
        }

        /// <summary>
        /// Sets the server before Play.Start, so the first start downloads from it, then blocks
        /// until the config is applied.
        /// </summary>
        static void StartWith(string server, string data = null)
        {
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", server);
            Play.Start(data);
            WaitForConfig();
        }

        /// <summary>Merges two weapons of tier-1 into tier on a finished tutorial and closes the discovery screen.</summary>
        static void Discover(int tier)
        {
            // LastUnlockedMinion is set to tier-1, so the merge result is one tier past it; for
            // Discover(5) both weapons spawn at index 4 and merge into 5.
            Play.StartWith(("TutorialStep", (int)TutorialStep.Finished), ("LastUnlockedMinion", tier - 1));
            var minions = Play.Get<MinionsManager>();
            // Cells 0 and 1 are the ones the drag command below addresses as Cell0 and Cell1.
            minions.SpawnMinionExecute(Play.Cell(0), Play.Cell(0).transform, tier - 1, 0f, true);
            minions.SpawnMinionExecute(Play.Cell(1), Play.Cell(1).transform, tier - 1, 0f, true);
            Play.Run("wait 0.6", "drag Cell0 Cell1", "wait 1.6", "tap DiscoveredCloseButton");
        }

        /// <summary>The download is real: frames run until the config is applied.</summary>
        static void WaitForConfig()
        {
            // The Config component's private debugText is the progress signal; the loop ends once
            // it contains the marker line.
            var debug = Play.Field<UnityEngine.UI.Text>(Play.Get<Config>(), "debugText");
            // Runs at most 200 rounds of 50 ms real sleep plus 0.1 s of game time, about 10 s of
            // sleep and 20 s of game time. If the marker never appears, the loop just ends and the
            // test's own assertions report the failure.
            for (int i = 0; i < 200 && !debug.text.Contains("check if ab test turned off"); i++)
            {
                // Real sleeping is needed because the download runs on wall-clock time, not on the
                // simulated frames.
                System.Threading.Thread.Sleep(50);
                Play.Run("wait 0.1");
            }
        }

        [Fact]
        public void DownloadedConfigIsAppliedCachedAndItsCohortKeptOffline()
        {
            // The server is disposed right after the first start, so every later restart in this
            // test runs offline.
            using (var server = new ConfigServer.ConfigServer())
            {
                StartWith(server.Url);
            }
            // Either cohort of the sample config may be assigned, so both are accepted and later
            // checks branch on the one stored.
            string cohort = PlayerPrefs.GetString("ABTEST");
            Assert.Contains(cohort, new[] { "more_weapons", "no_levels" });
            // The downloaded body is cached verbatim in save.txt under the game's data folder.
            Assert.Equal(ConfigServer.ConfigServer.SampleConfig, File.ReadAllText(Path.Combine(Play.Data, "save.txt")));

            // Pass 0 checks the values right after the download; pass 1 repeats the same checks
            // after an offline restart, which must read save.txt.
            for (int start = 0; start < 2; start++)
            {
                var spawner = Play.Get<BoxesSpawner>();
                Assert.Equal(new[] { 30f, 40f }, new[] { spawner.SpawnBoxMinSec, spawner.SpawnBoxMaxSec });
                Assert.Equal("True", Play.Get<Config>().config.GetValue("x2timeboost_bonus"));
                // The weapon box size depends on the cohort: 24 for more_weapons, 12 otherwise.
                Assert.Equal(cohort == "more_weapons" ? 24 : 12, Play.Get<GameEvents.WeaponBox.WeaponBoxManager>().weaponsToSpawn);
                Assert.Equal(150, Play.Get<Upgrades.For_Gems.MoreStorms>().frequencyPinataFirst);
                Assert.Equal(3, Play.Get<Tickets.FastForwardTime>().TicketsCost);
                // The ticket cost must also reach the visible CostText, not only the component
                // field.
                Assert.Contains("Tickets/CostText: 3", Play.Run("show"));
                // Levels stay enabled for every cohort except no_levels.
                Assert.Equal(cohort != "no_levels", Play.Field<bool>(Play.Get<Levels.LevelsManager>(), "levelsEnabled"));
                // The sample config turns the banner off, while the offline default checked in the
                // offline test has it on.
                Assert.False(AdsManager.Instance.BannerEnabledInConfig);
                Play.NoExceptions();
                // The next start has no server: the cache and the same cohort apply.
                Play.Restart();
                WaitForConfig();
                // The stored cohort must survive the restart instead of being assigned again.
                Assert.Equal(cohort, PlayerPrefs.GetString("ABTEST"));
            }
        }

        [Fact]
        public void ConsentPanelShowsInTheRegionsLanguagePausesAndOnceAgreedStaysAway()
        {
            // A French region makes the consent panel appear and selects the FR entry of
            // GDPRLocalization for its title.
            Environment.SetEnvironmentVariable("PRECISE_LOCALE_REGION", "FR");
            Play.Start();
            Play.Run("wait 1");
            string shown = Play.Run("show");
            Assert.Contains("GDPRManager/Panel: [open]", shown);
            Assert.Contains("GDPRManager/Title: " + GDPRLocalization.Localization["FR"].Title, shown);
            // While the panel is open the game is paused through a time scale of 0.
            Assert.Equal(0f, Time.timeScale);

            // Agreeing resumes time at scale 1 and is remembered, so after the restart the panel
            // stays closed.
            Play.Run("tap GDPRManager OnClick_OK");
            Assert.Equal(1f, Time.timeScale);
            Play.Restart();
            Play.Run("wait 1");
            Assert.DoesNotContain("GDPRManager/Panel: [open]", Play.Run("show"));
            Assert.Equal(1f, Time.timeScale);
            Play.NoExceptions();
        }

        [Fact]
        public void LeavingSchedulesTheNotificationsUnlessTheyAreOff()
        {
            Play.Start();
            // Pausing the app after a second schedules three reminders at 8, 24 and 48 hours, all
            // with the same title.
            Play.Run("wait 1", "pause");
            Assert.Equal(new[] { 8.0, 24, 48 }, NotificationManager.Scheduled.Select(n => n.Delay.TotalHours));
            Assert.All(NotificationManager.Scheduled, n => Assert.Equal("Collect new weapons", n.Title));

            // Turning notifications off in Settings before quitting leaves no notification
            // scheduled.
            Play.Run("resume", "tap Settings OnClick_Notification", "quit");
            Assert.Empty(NotificationManager.Scheduled);
            Play.NoExceptions();
        }

        [Fact]
        public void SettingsToggleMusicSoundAndNotificationsAndKeepThem()
        {
            Play.Start();
            // Each tap switches one setting from its default on state to off; the volumes are read
            // from the Music object and from the SoundManager's own AudioSource.
            Play.Run("wait 1", "tap Settings OnClick_Music", "tap Settings OnClick_Sound", "tap Settings OnClick_Notification");
            var settings = Play.Get<Settings>();
            Assert.Equal(new[] { 0f, 0f }, new[] { GameObject.Find("Music").GetComponent<AudioSource>().volume, Play.Get<SoundManager>().GetComponent<AudioSource>().volume });

            // After the restart the same sources are read through Settings, and the notification
            // flag and the music sprite must show the off state too.
            Play.Restart();
            Play.Run("wait 1");
            settings = Play.Get<Settings>();
            Assert.Equal(new[] { 0f, 0f }, new[] { settings.MusicAudioSource.volume, settings.SoundAudioSource.volume });
            Assert.False(settings.IsNotificationsEnable());
            Assert.Same(settings.MusicOffSpr, settings.MusicImage.sprite);

            // Toggling back restores the on volumes: 0.6 for music and 1 for sound.
            Play.Run("tap Settings OnClick_Music", "tap Settings OnClick_Sound");
            Assert.Equal(new[] { 0.6f, 1f }, new[] { settings.MusicAudioSource.volume, settings.SoundAudioSource.volume });
            Play.NoExceptions();
        }

        [Fact]
        public void OfflineTheDefaultsApplyAndABrokenDownloadFallsBackToTheCacheAndCohort()
        {
            // With no UNITY_WWW_HOST set, the game starts offline on its built-in defaults: boxes
            // every 100 to 120 s, ticket cost 5, banner on, no cohort and no cache file.
            Play.Start();
            WaitForConfig();
            var spawner = Play.Get<BoxesSpawner>();
            Assert.Equal(new[] { 100f, 120f }, new[] { spawner.SpawnBoxMinSec, spawner.SpawnBoxMaxSec });
            Assert.Equal(5, Play.Get<Tickets.FastForwardTime>().TicketsCost);
            Assert.True(AdsManager.Instance.BannerEnabledInConfig);
            Assert.False(PlayerPrefs.HasKey("ABTEST"));
            Assert.False(File.Exists(Path.Combine(Play.Data, "save.txt")));
            Play.NoExceptions();

            // One good download first fills the cache and assigns a cohort, which the broken
            // bodies below must not change.
            using (var server = new ConfigServer.ConfigServer())
            {
                Environment.SetEnvironmentVariable("UNITY_WWW_HOST", server.Url);
                Play.Restart();
                WaitForConfig();
            }
            string cohort = PlayerPrefs.GetString("ABTEST");
            // A broken body, and one without its ABTests section, fall back to the cache as offline.
            foreach (string body in new[] { ConfigServer.ConfigServer.Malformed, "{\"DefaultValues\": {\"BoosterBoxTimeMin\": 10}}" })
            {
                // The second body sends a BoosterBoxTimeMin of 10, yet the minimum stays at the
                // cached 30, so that body is rejected as a whole rather than merged.
                using (var server = new ConfigServer.ConfigServer(body))
                {
                    Environment.SetEnvironmentVariable("UNITY_WWW_HOST", server.Url);
                    Play.Restart();
                    WaitForConfig();
                }
                spawner = Play.Get<BoxesSpawner>();
                Assert.Equal(new[] { 30f, 40f }, new[] { spawner.SpawnBoxMinSec, spawner.SpawnBoxMaxSec });
                // save.txt still holds the good sample, so a rejected body is not written to the
                // cache.
                Assert.Equal(ConfigServer.ConfigServer.SampleConfig, File.ReadAllText(Path.Combine(Play.Data, "save.txt")));
                Assert.Equal(cohort, PlayerPrefs.GetString("ABTEST"));
                Play.NoExceptions();
            }
        }

        [Fact]
        public void AMissingKeyKeepsItsDefaultAnUnknownOneIsIgnoredAndACommaWeightParses()
        {
            // BoosterBoxTimeMin is the only box key sent, no_such_key is not a known parameter,
            // and the one cohort's weight uses a comma as its decimal separator.
            const string body = "{\"DefaultValues\": {\"BoosterBoxTimeMin\": 10, \"no_such_key\": 1, \"interstitials_level_up\": false, \"not_enough_money_upgrade_for_rv_frequency\": 30}, \"ABTests\": [{\"id\": \"eu\", \"CohortWeight\": \"100,0\", \"values\": {\"fast_forward_tickets_cost\": 7}}]}";
            using (var server = new ConfigServer.ConfigServer(body))
            {
                StartWith(server.Url);
            }
            var spawner = Play.Get<BoxesSpawner>();
            // The minimum takes the sent 10 while the maximum keeps its default 120, so keys are
            // applied one by one.
            Assert.Equal(new[] { 10f, 120f }, new[] { spawner.SpawnBoxMinSec, spawner.SpawnBoxMaxSec });
            Assert.False(Play.Get<Config>().config.Paramethers.ContainsKey("no_such_key"));
            // "100,0" is read as 100, so the comma counts as a decimal point; with a single cohort
            // at that weight, eu is the one stored.
            Assert.Equal(100f, Play.Get<Config>().config.aBTests.Single().CohortWeight);
            Assert.Equal("eu", PlayerPrefs.GetString("ABTEST"));
            // The cohort's own value overrides the default ticket cost.
            Assert.Equal(7, Play.Get<Tickets.FastForwardTime>().TicketsCost);
            Play.NoExceptions();
        }

        [Fact]
        public void TheVideoIsRequestedOnceTheSdkStartsAndTheBadgeShowsWhileNoneIsReady()
        {
            // Play.Log captures output during the start; the SDK init event must appear and a
            // video must be ready right away.
            Assert.Contains("OnSdkInitializedEvent", Play.Log(() => Play.Start(null)));
            Assert.True(AdsManager.Instance.IsVideoAvailable());
            Play.Run("wait 5");
            // Showing the one ready video consumes it.
            AdsManager.Instance.ShowRewardedVideo(VideoType.Ticket);
            Assert.False(AdsManager.Instance.IsVideoAvailable());
            var badge = Play.Field<GameObject>(Play.Get<Features.VideoNotAvailableBadge>(), "badge");
            // The badge's button is tapped by a path built from its parent's name; while no video
            // is ready, the tap shows the badge.
            Play.Run("tap " + Play.Get<Features.VideoNotAvailableBadge>().transform.parent.name + "/VideoNotAvailableBadge OnClick_AnyVideoButton", "wait 0.5");
            Assert.True(badge.activeInHierarchy);
            // The next video is requested a second after the show; once it is ready the badge goes.
            Play.Run("wait 1");
            Assert.True(AdsManager.Instance.IsVideoAvailable());
            Assert.False(badge.activeInHierarchy);
            Play.NoExceptions();
        }

        [Fact]
        public void AnInterstitialShowsOnAPanelCloseOnlyOnceItsPacingRanOut()
        {
            Play.Start();
            // Right after start the pacing timer has not run out, so closing the upgrades panel
            // shows nothing.
            Play.Run("wait 5");
            Assert.DoesNotContain("showing interstitial", Play.Log("tap UpgradesCloseButton", "wait 1"));
            // Test_DecreaseTimer shortens the pacing; right after that it still has not run out,
            // but once 5 s more pass, the close shows an interstitial.
            Play.Get<InterstitialsManager>().Test_DecreaseTimer();
            Play.Run("wait 5");
            Assert.DoesNotContain("showing interstitial", Play.Log("tap UpgradesCloseButton", "wait 1"));
            Play.Run("wait 5");
            Assert.Contains("showing interstitial", Play.Log("tap UpgradesCloseButton", "wait 4"));
            // A new one is loaded, but the pacing starts over.
            Assert.True(Play.Get<InterstitialsManager>().IsInterstitialLoaded());
            Assert.DoesNotContain("showing interstitial", Play.Log("tap UpgradesCloseButton", "wait 1"));
            Play.NoExceptions();
        }

        [Fact]
        public void ALevelUpCollectShowsOneInterstitialPastThePacingWhileTheConfigAllowsIt()
        {
            Play.StartWith(("TutorialStep", (int)TutorialStep.Finished));
            var interstitials = Play.Get<InterstitialsManager>();
            // The pacing is shortened and 11 s pass, so only the config flag decides whether the
            // collect shows an interstitial.
            interstitials.Test_DecreaseTimer();
            Play.Run("wait 11");
            foreach (bool allowed in new[] { false, true })
            {
                interstitials.interstitials_level_up = allowed;
                // A million points makes a level-up available before its panel is opened.
                Levels.LevelsManager.Instance.SetCurrentPoints(1e6);
                Play.Run("wait 2", "tap LevelsManager OnClick_TapToLevelUp");
                string shown = Play.Log("tap LevelsManager/LevelUpPanel/CollectButton", "wait 4");
                // Splitting on the phrase yields one more part than there are occurrences, so a
                // log with one interstitial gives 2 parts and a count of 1.
                Assert.Equal(allowed ? 1 : 0, shown.Split("showing interstitial").Length - 1);
            }
            Play.NoExceptions();
        }

        [Fact]
        public void TheBannerFollowsTheConfigsBannerEnabled()
        {
            // The sample config has the banner off, so the banner is created after the tutorial
            // and then hidden once the config arrives.
            using (var server = new ConfigServer.ConfigServer())
            {
                Environment.SetEnvironmentVariable("UNITY_WWW_HOST", server.Url);
                string log = Play.Log(() =>
                {
                    Play.StartWith(("TutorialStep", (int)TutorialStep.Finished));
                    WaitForConfig();
                });
                Assert.Contains(" created", log);
                // The last hide must come after the first creation, so the banner ends hidden.
                Assert.True(log.IndexOf(" created") < log.LastIndexOf(" hidden"));
            }
            // Neither 16 s nor closing the sharing panel may show the banner again.
            Assert.DoesNotContain(" shown", Play.Log("tap SharingBoxSpawner OnClick_Close", "wait 16"));
            Play.NoExceptions();
        }

        [Fact]
        public void TheRateBoxDropsAtADiscoveryTierOpensThePanelAndAfterNeverOrRateNeverComesBack()
        {
            // Tier 5 is the discovery that drops the rate box, about 30 s later.
            Discover(5);
            Play.Run("wait 29");
            // The box is not there yet at 29 s and is there at 31 s.
            Assert.Null(GameObject.Find("RateMeBox(Clone)"));
            Play.Run("wait 2");
            // The box sits in a grid cell, reached through its parent.
            Cell cell = GameObject.Find("RateMeBox(Clone)").transform.parent.GetComponent<Cell>();
            Assert.False(cell.IsEmpty);
            Play.Run("tap RateMeBox(Clone)", "wait 1");
            Assert.Contains("RateMeBoxSpawner/Panel: [open]", Play.Run("show"));
            // Tapping opens the panel, removes the box and frees its cell.
            Assert.True(cell.IsEmpty);
            Assert.Null(GameObject.Find("RateMeBox(Clone)"));

            // After Never, AllowToSpawn is called by hand and still no box appears.
            Play.Run("tap RateMeBoxSpawner OnClick_Never");
            Play.Get<RateMeBoxSpawner>().Invoke("AllowToSpawn", 0f); // as a discovery does, 30 s later
            Play.Run("wait 1");
            Assert.Null(GameObject.Find("RateMeBox(Clone)"));
            // Rate opens the store page for this app's identifier.
            Assert.Contains("Application.OpenURL: market://details?id=" + Application.identifier, Play.Log("tap RateMeBoxSpawner OnClick_Rate"));
            // After a restart the Rate choice still blocks drops, so it is saved.
            Play.Restart();
            Play.Get<RateMeBoxSpawner>().Invoke("AllowToSpawn", 0f);
            Play.Run("wait 1");
            Assert.Null(GameObject.Find("RateMeBox(Clone)"));
            Play.NoExceptions();
        }

        [Fact]
        public void TheShareBoxAtTierSevenSharesTheScreenshotAndTheRewardPanelPays()
        {
            // Tier 7 drops the sharing box, which is tapped after 9 s.
            Discover(7);
            Play.Run("wait 9");
            Play.Run("tap SharingBox(Clone)", "wait 1.5");
            string shown = Play.Run("show");
            // The reward is 180 times the coin rate; at 2 coins a second that is 360, shown
            // through NiceCurrencyFormat.
            double reward = Play.Get<GameManager>().CoinsSec * 180;
            Assert.Contains("SharingBoxSpawner/SharePanel: [open]", shown);
            Assert.Contains("GET  <color=#ffa500ff>" + Utilities.NiceCurrencyFormat(reward) + " COINS", shown);
            // Opening the panel writes a screenshot to the data folder and shows it in the panel's
            // image.
            string screenshot = Path.Combine(Play.Data, "screenshot.png");
            Assert.True(File.Exists(screenshot));
            Assert.NotNull(Play.Field<UnityEngine.UI.Image>(Play.Get<Share>(), "screenshotImg").sprite);

            // Sharing passes the screenshot file to NativeShare, with the message followed by a
            // Play Store link.
            string log = Play.Log("tap SharingBoxSpawner OnClick_Share");
            Assert.Contains("NativeShare: share files [" + screenshot + "]", log);
            Assert.Contains("text \"" + Play.Get<Share>().MessageToShare + "https://play.google.com", log);
            // 5.5 s later the reward panel shows the same amount.
            Play.Run("wait 5.5");
            Assert.Contains("SharingBoxSpawner/RewardText: " + Utilities.NiceCurrencyFormat(reward), Play.Run("show"));
            double coins = Play.Get<GameManager>().TotalCoins;
            Play.Run("tap SharingBoxSpawner OnClick_GetReward", "wait 3");
            // Coins are compared with >= because production keeps adding coins during the 3 s
            // wait.
            Assert.True(Play.Get<GameManager>().TotalCoins >= coins + reward);
            Play.NoExceptions();
        }

        [Fact]
        public void TapEffectCloudsShineAndParticlesRunWithoutErrors()
        {
            Play.Start();
            // Taps, a drag, key presses and long waits run the effects; clouds must exist at the
            // end and no exception may occur.
            Play.Run("wait 12", "key B", "tap Map/Grid/Cell5", "drag Cell1 Cell2", "wait 20", "key X", "wait 5");
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Cloud>());
            Play.NoExceptions();
        }
    }
}
