/*
 * Checks rewarded videos, ticket earning and spending, and the banner and interstitial rules
 * around sharing and ad removal. Videos are checked through the Analytics event list, the rest
 * through Play commands, logs and component state.
 */
using System.Linq;
using Tickets;
using UnityEngine.Analytics;
using Xunit;

namespace Tests
{
    public class TicketsAndAdsTests
    {
        /// <summary>
        /// Each video type is paired with the analytics event prefix its reward writes; some names
        /// differ from the enum, such as Ticket with Video_FreeTicket.
        /// </summary>
        [Theory]
        [InlineData(VideoType.DoubleCoinsProduction, "Video_DoubleCoinsProduction")]
        [InlineData(VideoType.GetMinionFromShop, "Video_GetMinionFromShop")]
        [InlineData(VideoType.WelcomeBack, "Video_WelcomeBack")]
        [InlineData(VideoType.PickABoxMinigame, "Video_PickABoxMinigame")]
        [InlineData(VideoType.ReduceDailyTimer, "Video_ReduceDailyTime")]
        [InlineData(VideoType.DoublePinata, "Video_DoublePinata")]
        [InlineData(VideoType.Ticket, "Video_FreeTicket")]
        [InlineData(VideoType.WeaponBox, "Video_WeaponBox")]
        [InlineData(VideoType.PrestigeBoost, "Video_PrestigeBoost")]
        [InlineData(VideoType.NotEnoughCoinsUpgrade, "Video_NotEnoughCoinsUpgrade")]
        public void EachVideoPaysItsOwnRewardAndNoOther(VideoType type, string reward)
        {
            Play.Start();
            // Only events logged after this point count.
            int before = Analytics.Events.Count;
            Play.Get<AdsManager>().ShowRewardedVideo(type);
            Play.Run("wait 1");
            // Video_Total is left out, so only reward events remain, and each of them must carry
            // this type's prefix.
            var paid = Analytics.Events.Skip(before).Where(e => e.StartsWith("Video_") && e != "Video_Total");
            Assert.NotEmpty(paid);
            Assert.All(paid, e => Assert.StartsWith(reward, e));
        }

        [Fact]
        public void TicketsAreEarnedSpentAndKept()
        {
            Play.Start();
            var tickets = Play.Get<Tickets.Tickets>();
            // Watching the ticket video and confirming gives one ticket, which is also shown in
            // the top text.
            Play.Run("wait 3", "tap Tickets OnClick_Watch", "wait 1", "tap Tickets OnClick_Nice", "wait 2");
            Assert.Equal(1, tickets.GetTicketsCount());
            Assert.Equal("1", tickets.GetTicketsCountTopText().text);

            // A discovery adds one more ticket.
            tickets.OnMinionDiscovered();
            Assert.Equal(2, tickets.GetTicketsCount());

            Play.Restart();
            tickets = Play.Get<Tickets.Tickets>();
            Assert.Equal(2, tickets.GetTicketsCount());
            // After the restart both tickets remain, and activating the weapon box drop spends
            // one.
            Play.Get<DropWeaponBox>().OnClick_Activate();
            Assert.Equal(1, tickets.GetTicketsCount());
            Play.NoExceptions();
        }
    
        [Fact]
        public void EachTicketBoostIsBoughtWithItsOwnButtonInTheSpendPanel()
        {
            // Starts past the tutorial with 20 tickets, so every boost can be bought.
            Play.StartWith(("TutorialStep", (int)TutorialStep.Finished), ("Tickets", 20));
            var tickets = Play.Get<Tickets.Tickets>();
            Play.Run("tap SpentTicketsButton");
            Play.Run("tap FastForwardTimeButton", "wait 1");
            // Each purchase takes exactly that boost's TicketsCost.
            Assert.Equal(20 - Play.Get<FastForwardTime>().TicketsCost, tickets.GetTicketsCount());
            Assert.True(Play.Field<UnityEngine.GameObject>(Play.Get<FastForwardTime>(), "resultPanel").activeSelf);
            Play.Run("tap MagnetMergeButton", "tap FasterWeaponDropButton", "wait 1");
            Assert.True(Play.Get<MagnetMerge>().IsActivated());
            Assert.True(Play.Get<FasterWeaponDrop>().IsActivated());
            int left = tickets.GetTicketsCount();
            Play.Run("tap DropWeaponBoxButton", "wait 1");
            Assert.Equal(left - Play.Get<DropWeaponBox>().TicketsCost, tickets.GetTicketsCount());
            Assert.Contains("error:", Play.Output("tap FastForwardTimeButton")); // the panel closed with the weapon box
            Play.NoExceptions();
        }

        [Fact]
        public void TheBannerComesAfterTheTutorialHidesWhileSharingAndGoesWithRemovedAds()
        {
            // The banner appears once the tutorial is finished, hides while the share panel is
            // open and shows again when it closes.
            string log = Play.Log(() => Play.StartWith(("TutorialStep", (int)TutorialStep.Finished)));
            Assert.Contains("banner", log);
            Assert.Contains(" hidden", Play.Log(() => { Play.Get<Share>().OpenSharePanelWithDelay(); Play.Run("wait 1"); })); // a sharing box tapped
            Assert.Contains(" shown", Play.Log("tap SharingBoxSpawner OnClick_Close"));

            Play.Get<InterstitialsManager>().Test_DecreaseTimer();
            Play.Run("wait 11");
            // After ad removal, neither an interstitial past its pacing nor the banner shows, and
            // a restart logs no banner.
            Play.Get<AdsManager>().RemoveAdsOnMakeAnyPurchase();
            log = Play.Log("tap UpgradesCloseButton", "wait 1", "tap SharingBoxSpawner OnClick_Close");
            Assert.DoesNotContain("showing interstitial", log);
            Assert.DoesNotContain(" shown", log);
            Assert.DoesNotContain("banner", Play.Log(Play.Restart));
            Play.NoExceptions();
        }
    }
}
