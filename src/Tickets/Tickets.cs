using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    /// <summary>
    /// The player's ticket balance, kept in PlayerPrefs and shown as a plain number on the top
    /// label.
    /// </summary>
    public class Tickets : MonoBehaviour
    {
        private const string TICKETS_KEY = "Tickets";
        private const int TICKETS_FOR_DISCOVERY = 1;

        [SerializeField] private Text ticketsCountTopText;

        private int ticketsCount;

        private void Awake()
        {
            ticketsCount = PlayerPrefs.GetInt(TICKETS_KEY);
            UpdateUI();
        }

        public int GetTicketsCount()
        {
            return ticketsCount;
        }

        public void AddTickets(int count)
        {
            SetTicketsCount(ticketsCount + count);
        }

        /// <summary>
        /// Callers check the balance first; the count never goes below zero.
        /// </summary>
        public void DecreaseTicketsCount(int count)
        {
            SetTicketsCount(System.Math.Max(0, ticketsCount - count));
        }

        public Text GetTicketsCountTopText()
        {
            return ticketsCountTopText;
        }

        public void OnMinionDiscovered()
        {
            AddTickets(TICKETS_FOR_DISCOVERY);
        }

        private void SetTicketsCount(int count)
        {
            ticketsCount = count;
            PlayerPrefs.SetInt(TICKETS_KEY, ticketsCount);
            UpdateUI();
        }

        private void UpdateUI()
        {
            ticketsCountTopText.text = ticketsCount.ToString();
        }
    }
}
