/*
 * Runs a timed bonus that is bought with tickets or granted by a video. Starting it notifies
 * Clicker, raises the music pitch and shows an event icon. Update counts the timer down, refreshes
 * two labels and ends the bonus at zero; below the ExtendBonusForVideo threshold it also requests
 * the extension offer. The remaining time is written to PlayerPrefs on pause or quit and resumed
 * in Start, so a running bonus survives a restart.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    public class FasterWeaponDrop : MonoBehaviour
    {
        [SerializeField] private Sprite icon;
        [SerializeField] private Text timerText;
        [SerializeField] private GameObject eventIcon;
        [SerializeField] private Text eventTimer;
        [SerializeField] private Text costText;
        [SerializeField] private ExtendBonusForVideo extendBonusForVideo;
        private bool isActivated;
        private float timer;
        /// <summary>
        /// Seconds granted per ticket purchase; buying while the bonus is active stacks, e.g. 120
        /// seconds left becomes 420.
        /// </summary>
        private float duration = 300;
        private int ticketsCost = 1;

        public int TicketsCost
        {
            get { return ticketsCost; }
            set
            {
                ticketsCost = value;
                costText.text = ticketsCost.ToString();
            }
        }

        public void OnClick_Activate()
        {
            if (GetComponent<Tickets>().GetTicketsCount() >= ticketsCost)
            {
                if (!isActivated)
                {
                    // Only the first activation calls StartEffect, so Clicker, the music and the
                    // icon are set once per run of the bonus.
                    StartEffect(duration);
                }
                else
                {
                    timer += duration;
                }
                GetComponent<Tickets>().DecreaseTicketsCount(ticketsCost);
                SoundManager.Instance.PlaySound(Sounds.GotGift);
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tickets_Used_FastWeaponDrop);
            }
        }

        private void StartEffect(float t)
        {
            isActivated = true;
            Clicker.Instance.OnFasterWeaponDropTicketActivate();
            GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1.5f;
            timer = t;
            eventIcon.SetActive(true);
        }

        private void EndEffect()
        {
            isActivated = false;
            Clicker.Instance.OnFasterWeaponDropTicketEffectEnds();
            // Ending also resets timeScale to 1 along with the music pitch.
            Time.timeScale = 1;
            GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1;
            timerText.text = string.Empty;
            eventIcon.SetActive(false);
        }

        public bool IsActivated()
        {
            return isActivated;
        }

        private void Update()
        {
            if (isActivated)
            {
                // Time.deltaTime is scaled by timeScale, so when timeScale is not 1 only half is
                // subtracted; at timeScale 2 the bonus therefore runs on real seconds.
                timer -= (Time.timeScale == 1 ? Time.deltaTime : Time.deltaTime / 2);
                timerText.text = "ACTIVE! " + Utilities.FloatToTime(timer, "#00:00");
                eventTimer.text = Utilities.FloatToTime(timer, "#00:00");

                if (timer <= 0)
                {
                    EndEffect();
                }

                // On the frame the timer ends, the non-positive count passed here makes the offer
                // close itself; otherwise ExtendBonusForVideo limits how often the panel opens.
                if (extendBonusForVideo.FeatureEnabled && timer <= extendBonusForVideo.SecondsLeftToDisplayOffer)
                {
                    extendBonusForVideo.ShowPanel(ExtendBonusForVideo.BonusType.FasterBoxes);
                    extendBonusForVideo.DisplaySecondsLeft((int)timer, ExtendBonusForVideo.BonusType.FasterBoxes);
                }
            }
        }

        /// <summary>
        /// A watched video adds 600 seconds, twice the ticket duration, or starts a fresh
        /// 600-second run.
        /// </summary>
        public void ExtendBonus()
        {
            if (!isActivated)
            {
                StartEffect(600);
            }
            else
            {
                timer += 600;
            }
        }

        private void Start()
        {
            // A missing key reads as 0, which leaves the bonus off.
            float time = PlayerPrefs.GetFloat("FasterWeaponTimer");
            if (time > 0)
            {
                StartEffect(time);
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                SaveTimer();
            }
        }

        private void OnApplicationQuit()
        {
            SaveTimer();
        }

        private void SaveTimer()
        {
            // Stores 0 when the bonus is inactive so that the next Start does not resume a
            // finished bonus.
            if (isActivated)
            {
                PlayerPrefs.SetFloat("FasterWeaponTimer", timer);
            }
            else
            {
                PlayerPrefs.SetFloat("FasterWeaponTimer", 0);
            }
        }

        [ContextMenu("Test_Set40SecTimer")]
        public void Test_Set40SecTimer()
        {
            timer = 40;
        }
    }
}
