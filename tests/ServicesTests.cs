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
        readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;

        public ServicesTests()
        {
            Console.SetOut(log);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
            Environment.SetEnvironmentVariable("PRECISE_LOCALE_REGION", null);
        }

        static void StartWith(string server, string data = null)
        {
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", server);
            Play.Start(data);
            WaitForConfig();
        }

        /// <summary>The download is real: frames run until the config is applied (or its parse failed).</summary>
        static void WaitForConfig(bool parseFails = false)
        {
            var debug = Play.Field<UnityEngine.UI.Text>(Play.Get<Config>(), "debugText");
            for (int i = 0; i < 200 && !(parseFails ? EngineLoop.Exceptions.Count > 0 : debug.text.Contains("check if ab test turned off")); i++)
            {
                System.Threading.Thread.Sleep(50);
                Play.Run("wait 0.1");
            }
        }

        [Fact]
        public void DownloadedConfigIsAppliedCachedAndItsCohortKeptOffline()
        {
            using (var server = new ConfigServer.ConfigServer())
            {
                StartWith(server.Url);
            }
            string cohort = PlayerPrefs.GetString("ABTEST");
            Assert.Contains(cohort, new[] { "more_weapons", "no_levels" });
            Assert.Equal(ConfigServer.ConfigServer.SampleConfig, File.ReadAllText(Path.Combine(Play.Data, "save.txt")));

            for (int start = 0; start < 2; start++)
            {
                var spawner = Play.Get<BoxesSpawner>();
                Assert.Equal(new[] { 30f, 40f }, new[] { spawner.SpawnBoxMinSec, spawner.SpawnBoxMaxSec });
                Assert.Equal("True", Play.Get<Config>().config.GetValue("x2timeboost_bonus"));
                Assert.Equal(cohort == "more_weapons" ? 24 : 12, Play.Get<GameEvents.WeaponBox.WeaponBoxManager>().weaponsToSpawn);
                Assert.Equal(150, Play.Get<Upgrades.For_Gems.MoreStorms>().frequencyPinataFirst);
                Assert.Equal(3, Play.Get<Tickets.FastForwardTime>().TicketsCost);
                Assert.Contains("Tickets/CostText: 3", Play.Run("show"));
                Assert.Equal(cohort != "no_levels", Play.Field<bool>(Play.Get<Levels.LevelsManager>(), "levelsEnabled"));
                Assert.False(AdsManager.Instance.BannerEnabledInConfig);
                Play.NoExceptions();
                // The next start has no server: the cache and the same cohort apply.
                Play.Restart();
                WaitForConfig();
                Assert.Equal(cohort, PlayerPrefs.GetString("ABTEST"));
            }
        }

        [Fact]
        public void ConsentPanelShowsInTheRegionsLanguagePausesAndOnceAgreedStaysAway()
        {
            Environment.SetEnvironmentVariable("PRECISE_LOCALE_REGION", "FR");
            Play.Start();
            Play.Run("wait 1");
            string shown = Play.Run("show");
            Assert.Contains("GDPRManager/Panel: [open]", shown);
            Assert.Contains("GDPRManager/Title: " + GDPRLocalization.Localization["FR"].Title, shown);
            Assert.Equal(0f, Time.timeScale);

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
            Play.Run("wait 1", "pause");
            Assert.Equal(new[] { 8.0, 24, 48 }, NotificationManager.Scheduled.Select(n => n.Delay.TotalHours));
            Assert.All(NotificationManager.Scheduled, n => Assert.Equal("Collect new weapons", n.Title));

            Play.Run("resume", "tap Settings OnClick_Notification", "quit");
            Assert.Empty(NotificationManager.Scheduled);
            Play.NoExceptions();
        }

        [Fact]
        public void SettingsToggleMusicSoundAndNotificationsAndKeepThem()
        {
            Play.Start();
            Play.Run("wait 1", "tap Settings OnClick_Music", "tap Settings OnClick_Sound", "tap Settings OnClick_Notification");
            var settings = Play.Get<Settings>();
            Assert.Equal(new[] { 0f, 0f }, new[] { settings.MusicAudioSource.volume, settings.SoundAudioSource.volume });

            Play.Restart();
            Play.Run("wait 1");
            settings = Play.Get<Settings>();
            Assert.Equal(new[] { 0f, 0f }, new[] { settings.MusicAudioSource.volume, settings.SoundAudioSource.volume });
            Assert.False(settings.IsNotificationsEnable());
            Assert.Same(settings.MusicOffSpr, settings.MusicImage.sprite);

            Play.Run("tap Settings OnClick_Music", "tap Settings OnClick_Sound");
            Assert.Equal(new[] { 0.6f, 1f }, new[] { settings.MusicAudioSource.volume, settings.SoundAudioSource.volume });
            Play.NoExceptions();
        }

        [Fact]
        public void TapEffectCloudsShineAndParticlesRunWithoutErrors()
        {
            Play.Start();
            Play.Run("wait 12", "key B", "tap Map/Grid/Cell5", "drag Cell1 Cell2", "wait 20", "key X", "wait 5");
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Cloud>());
            Play.NoExceptions();
        }
    }
}
