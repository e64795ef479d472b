/*
 * Runs a timed magnet bonus that merges matching minions automatically. While it is active,
 * TryToMerge repeats and picks two idle minions with the same Index, locks them against dragging
 * and stores them in minionsPair. Update slides the first minion toward the second each frame, and
 * a coroutine hands the pair to the second minion's cell for merging after 0.85 seconds. The
 * remaining time is saved to PlayerPrefs on pause or quit and resumed in Start, and once it drops
 * below the ExtendBonusForVideo threshold the extension offer is requested.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    public class MagnetMerge : MonoBehaviour
    {
        [SerializeField] private Text timerText;
        [SerializeField] private Text eventTimer;
        [SerializeField] private Text costText;
        [SerializeField] private ExtendBonusForVideo extendBonusForVideo;
        private bool isActivated;
        private float timer;
        private float duration = 300;
        /// <summary>
        /// Shared by TryToMerge, Update and the merge coroutine. It is null when no pair was found
        /// and is emptied after a merge, and either state stops Update from moving minions.
        /// </summary>
        private List<Minion> minionsPair = new List<Minion>();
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
                    StartEffect(duration);
                }
                else
                {
                    // Buying while the bonus is active stacks 300 seconds, e.g. 50 seconds left
                    // becomes 350.
                    timer += duration;
                }

                SoundManager.Instance.PlaySound(Sounds.GotGift);
                GetComponent<Tickets>().DecreaseTicketsCount(ticketsCost);
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tickets_Used_Magnet);
            }
        }

        public void ActivateFromVideoWatching()
        {
            if (!isActivated)
            {
                // A video start gives 180 seconds; if the bonus is already running, the 300-second
                // ticket duration is added instead.
                StartEffect(180);
            }
            else
            {
                timer += duration;
            }
        }

        private void StartEffect(float t)
        {
            isActivated = true;
            // The first merge attempt comes 3 seconds after activation, then one follows every 1.5
            // seconds until EndEffect cancels the repeat.
            InvokeRepeating("TryToMerge", 3, 1.5f);
            timer = t;
        }

        private void TryToMerge()
        {
            minionsPair = new List<Minion>();
            minionsPair.Clear();
            minionsPair = GetMinionsPair();

            // A null result means no mergeable pair on this attempt, so no coroutine starts.
            if (minionsPair != null)
            {
                StartCoroutine(MergeMinionsWithTimer(minionsPair));
            }
        }

        private void Update()
        {
            if (minionsPair != null && isActivated && minionsPair.Count > 0 && minionsPair[0] != null && minionsPair[1] != null)
            {
                // Lerping with Time.deltaTime * 2 moves the first minion a share of the remaining
                // gap each frame, about 3% at 60 frames per second, so it eases in rather than
                // jumping.
                minionsPair[0].transform.position = Vector3.Lerp(minionsPair[0].transform.position,
                    minionsPair[1].transform.position, Time.deltaTime * 2f);
                minionsPair[0].StartDragFromTutorial();
            }

            if (isActivated)
            {
                timer -= (Time.timeScale == 1 ? Time.deltaTime : Time.deltaTime / 2);
                timerText.text = "ACTIVE! " + Utilities.FloatToTime(timer, "#00:00");
                eventTimer.text = Utilities.FloatToTime(timer, "#00:00");
                if (timer <= 0)
                {
                    // Clamped so the saved timer and the labels never go below zero.
                    timer = 0;
                    EndEffect();
                }

                if (extendBonusForVideo.FeatureEnabled && timer <= extendBonusForVideo.SecondsLeftToDisplayOffer)
                {
                    extendBonusForVideo.ShowPanel(ExtendBonusForVideo.BonusType.Magnet);
                    extendBonusForVideo.DisplaySecondsLeft((int)timer, ExtendBonusForVideo.BonusType.Magnet);
                }
            }
            else
            {
                // Keeps the event label at 00:00 while the magnet is off.
                eventTimer.text = "00:00";
            }
        }

        private List<Minion> GetMinionsPair()
        {
            Minion[] allUnitsOnField = GameObject.FindObjectsOfType<Minion>();

            for (int i = 0; i < allUnitsOnField.Length; i++)
            {
                for (int j = 0; j < allUnitsOnField.Length; j++)
                {
                    // Both loops scan the whole array, so the result is the first minion, in array
                    // order, that has another minion with the same Index, with neither being
                    // dragged.
                    if (allUnitsOnField[i].Index == allUnitsOnField[j].Index && allUnitsOnField[i] != allUnitsOnField[j] && !allUnitsOnField[i].IsDragging() && !allUnitsOnField[j].IsDragging())
                    {
                        List<Minion> newMinionPair = new List<Minion>();

                        // Pairs with an Index of 504 or higher are skipped and the search
                        // continues.
                        if (!allUnitsOnField[i].IsDragging() && !allUnitsOnField[j].IsDragging() && allUnitsOnField[i].Index < 504)
                        {
                            newMinionPair.Add(allUnitsOnField[i]);
                            newMinionPair.Add(allUnitsOnField[j]);

                            // Locks both minions so the player cannot grab them while the magnet
                            // moves and merges them.
                            newMinionPair[0].CanDrag = false;
                            newMinionPair[1].CanDrag = false;
                            newMinionPair[0].DraggingByMagnet = true;
                            newMinionPair[1].DraggingByMagnet = true;

                            return newMinionPair;
                        }
                    }
                }
            }

            return null;
        }


        private System.Collections.IEnumerator MergeMinionsWithTimer(List<Minion> minionsPair)
        {
            // Highlights the cells for the first minion's Index, then waits while Update pulls
            // that minion across.
            Map.Instance.HighlightSelectedCells(minionsPair[0].GetCell(), minionsPair[0].Index);
            yield return new WaitForSeconds(0.85f);
            if (minionsPair[0] != null)
            {
                minionsPair[0].EndDragFromTutorial();
            }

            if (minionsPair[1] != null)
            {
                minionsPair[1].EndDragFromTutorial();
            }

            // The second minion's cell merges the whole pair; clearing the list afterwards stops
            // Update from moving it further.
            minionsPair[1].GetCell().OnDropFromMergeTicket(minionsPair);
            minionsPair.Clear();
        }

        public void EndEffect()
        {
            isActivated = false;
            timerText.text = string.Empty;
            CancelInvoke("TryToMerge");
        }

        /// <summary>
        /// After a prestige, an active magnet restarts its attempts 3 seconds later at a 1-second
        /// interval instead of 1.5.
        /// </summary>
        public void SetMagnetToPauseAfterPrestige()
        {
            if (isActivated)
            {
                CancelInvoke("TryToMerge");
                InvokeRepeating("TryToMerge", 3, 1f);
            }
        }

        public bool IsActivated()
        {
            return isActivated;
        }

        /// <summary>
        /// A video adds 600 seconds, or starts a fresh 600-second run.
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

        [ContextMenu("Test_Set40SecTimer")]
        public void Test_Set40SecTimer()
        {
            timer = 40;
        }

        private void Start()
        {
            // A missing key reads as 0, so no magnet resumes.
            float time = PlayerPrefs.GetFloat("MagnetTimer");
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
            // Stores 0 when the magnet is inactive so that the next Start does not resume it.
            if (isActivated)
            {
                PlayerPrefs.SetFloat("MagnetTimer", timer);
            }
            else
            {
                PlayerPrefs.SetFloat("MagnetTimer", 0);
            }
        }
    }
}
