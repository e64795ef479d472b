/*
 * Lets the player watch up to five rewarded videos for one ticket each, then locks watching for
 * three hours. Each finished video triggers ClaimTicketsEffect with 1 and decrements
 * availableTickets. At zero, the unlock time is saved to PlayerPrefs as a binary DateTime string,
 * and Update shows the remaining time and restores five views once that time passes. Init runs
 * half a second after Start and reads the saved time to resume a lock across sessions.
 */
using System;
using UnityEngine;

namespace Tickets
{
    public class TicketForVideo : MonoBehaviour
    {
        #region consts

        private const int TICKETS_LIMIT = 5;
        private const int HOURS_TO_ALLOW_WATCH_AGAIN = 3;

        #endregion

        [SerializeField] private GameObject icon;
        [SerializeField] private GameObject ticketsCount;
        [SerializeField] private UnityEngine.UI.Text timerText;
        [SerializeField] private UnityEngine.UI.Image watchButtonImg;
        [SerializeField] private Sprite greenSpr;
        [SerializeField] private Sprite graySpr;

        /// <summary>
        /// Starts full; Init sets it to 0 when a saved lock is still running.
        /// </summary>
        private int availableTickets = TICKETS_LIMIT;
        private DateTime timeToAllowUserWatchVideoForTicket;

        private void Start()
        {
            Invoke("Init", 0.5f);
        }

        private void Init()
        {
            if(PlayerPrefs.HasKey("TimeToAllowUserWatchVideoForTicket"))
            {
                long tempBinary = Convert.ToInt64(PlayerPrefs.GetString("TimeToAllowUserWatchVideoForTicket"));
                timeToAllowUserWatchVideoForTicket = DateTime.FromBinary(tempBinary);
                // A negative remaining time means the lock has expired, e.g. an unlock time one
                // hour ago gives about -3600 seconds and restores all five views.
                var timer = timeToAllowUserWatchVideoForTicket - DateTime.Now;
                icon.SetActive(timer.TotalSeconds < 0);
                ticketsCount.SetActive(timer.TotalSeconds < 0);
                availableTickets = timer.TotalSeconds < 0 ? TICKETS_LIMIT : 0;
                watchButtonImg.sprite = timer.TotalSeconds < 0 ? greenSpr : graySpr;
            }
            else
            {
                // With no saved lock, the full allowance applies.
                availableTickets = TICKETS_LIMIT;
            }
        }

        public void OnClick_Watch()
        {
            // Checks only the local count; the reward is granted later in OnVideoWatched.
            if (availableTickets > 0)
            {
                AdsManager.Instance.ShowRewardedVideo(VideoType.Ticket);
            }
        }
        public void OnVideoWatched()
        {
            GetComponent<ClaimTicketsEffect>().Activate(1);
            Facebook.FacebookAnalyticsManager.TrackEvent("rewarded_shown_1_ticket");
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_FreeTicket);
            availableTickets--;
            SoundManager.Instance.PlaySound(Sounds.OpenGiftPanel);
            // The fifth view triggers the lock, since the count goes from 5 down to 0.
            if (availableTickets == 0)
            {
                LockWatchVideo();
            }
        }

        private void LockWatchVideo()
        {
            icon.SetActive(false);
            ticketsCount.SetActive(false);
            timeToAllowUserWatchVideoForTicket = DateTime.Now.AddHours(HOURS_TO_ALLOW_WATCH_AGAIN);
            // Saved as the ToBinary value in text, which the Convert.ToInt64 and FromBinary calls
            // in Init read back.
            PlayerPrefs.SetString("TimeToAllowUserWatchVideoForTicket", timeToAllowUserWatchVideoForTicket.ToBinary().ToString());
            watchButtonImg.sprite = graySpr;
        }

        private void Update()
        {
            // Only runs while locked; DateTime.Now is local wall-clock time, so the countdown
            // advances even while timeScale is 0.
            if (availableTickets == 0)
            {
                var timer = timeToAllowUserWatchVideoForTicket - DateTime.Now;
                timerText.text = Utilities.NiceReadableHoursMinutesSeconds(timer);
                if (timer.TotalSeconds < 0)
                {
                    icon.SetActive(true);
                    ticketsCount.SetActive(true);
                    availableTickets = TICKETS_LIMIT;
                    watchButtonImg.sprite = greenSpr;
                    timerText.text = string.Empty;
                }
            }
        }

        [ContextMenu("Test_AddHour")]
        public void Test_AddHour()
        {
            // Editor context-menu action that moves the in-memory unlock time one hour earlier;
            // the value saved in PlayerPrefs is left unchanged.
            timeToAllowUserWatchVideoForTicket = timeToAllowUserWatchVideoForTicket.AddHours(-1);
        }
    }
}
