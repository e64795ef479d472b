/*
 * The central point for opening boxes. It owns the box panel, remembers the type of the box being
 * handled, and routes the player's choice to the matching ad or reward manager. ShowPanel and
 * ShowVideoByTapOnBox both set eventType first. OnClick_WatchVideo, OnClick_GetForTickets and
 * OnClick_GetForFree act on that stored value, so they only do the right thing after one of those
 * calls. Awake puts the component in Instance, which boxes use to reach it.
 */
using UnityEngine;
using UnityEngine.UI;

using GameEvents.WeaponBox;
using GameEvents.TwoInOne;
using Tickets;

namespace GameEvents
{
    public class GameEvents : MonoBehaviour
    {
        public static GameEvents Instance;

        /// <summary>
        /// Lifetime in seconds of a dropped box, read by every DestroyBoxSlider. With 0 a box never
        /// expires, because its countdown starts at 0 and Update skips it.
        /// </summary>
        public float DestroyBoxTimer;

        [SerializeField]
        private GameObject panel;
        [SerializeField]
        private Text title;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Text description;

        [SerializeField]
        private Text watchButtonText;
        [SerializeField]
        private Text destroyButtonText;

        [SerializeField]
        private GameObject videoPart;
        [SerializeField]
        private GameObject freePart;

        [SerializeField]
        private Tickets.Tickets tickets;

        /// <summary>
        /// The shared state between the panel's buttons, set by ShowPanel or ShowVideoByTapOnBox.
        /// </summary>
        private EventType eventType;

        void Awake()
        {
            Instance = this;
        }

        public void ShowPanel(GameEvent gameEvent, bool forVideo = true)
        {
            eventType = gameEvent.EventType;
            panel.SetActive(true);
            title.text = gameEvent.Title;
            icon.sprite = gameEvent.Icon;
            description.text = gameEvent.Description;

            watchButtonText.text = gameEvent.WatchButtonText;
            destroyButtonText.text = gameEvent.DestroyButtonText;

            SoundManager.Instance.PlaySound(Sounds.OpenGiftPanel);
            // Exactly one of the two parts is visible. OnClick_Close reads videoPart.activeSelf to
            // tell which kind of offer was shown.
            videoPart.SetActive(forVideo);
            freePart.SetActive(!forVideo);

            // This event is sent for every box type that opens the panel.
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.OnOpenWeaponboxHUD);
        }

        public void ShowVideoByTapOnBox(GameEvent e)
        {
            eventType = e.EventType;
            OnClick_WatchVideo();
        }

        public void OnClick_WatchVideo()
        {
            // TicketsBox maps to the TwoInOne video. Types with no case here show no video.
            switch (eventType)
            {
                case EventType.WeaponBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.WeaponBox);
                    break;

                case EventType.TicketsBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.TwoInOne);
                    break;

                case EventType.MagnetBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.MagnetBox);
                    break;

                case EventType.CoinsBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.CoinsBox);
                    break;

                case EventType.SpeedBoostBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.SpeedBoostBox);
                    break;
            }
        }

        public void OnClick_GetForTickets()
        {
            // With fewer than 2 tickets nothing happens and the panel stays open.
            if (tickets.GetTicketsCount() >= 2)
            {
                tickets.DecreaseTicketsCount(2);

                switch (eventType)
                {
                    case EventType.WeaponBox:
                        GetComponent<WeaponBoxManager>().ShowEffect();
                        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WeaponBox_SpendTickets);

                        SoundManager.Instance.PlaySound(Sounds.BoxOpen);
                        // Only this path hides the panel.
                        panel.SetActive(false);
                        break;
                }
            }
        }

        public void OnClick_GetForFree()
        {
            switch (eventType)
            {
                case EventType.WeaponBox:
                    // The weapon manager receives true here and false from OnClick_Close.
                    GetComponent<WeaponBoxManager>().OnVideoWatched(true);
                    break;

                case EventType.TicketsBox:
                    GetComponent<TwoInOneManager>().OnVideoWatched();
                    break;
            }
        }

        public void OnClick_Close()
        {
            // Closing a video offer restarts WeaponBoxSpawner's timer. Closing a free offer still
            // calls WeaponBoxManager.OnVideoWatched, with false, whatever type is stored.
            if (videoPart.activeSelf)
            {
                GetComponent<WeaponBoxSpawner>().StartTimer();
            }
            else
            {
                GetComponent<WeaponBoxManager>().OnVideoWatched(false);
            }
        }
    }
}
