/*
 * Sells an instant coin payout for tickets. When the panel opens, the buy button is enabled only
 * if the Tickets component on this GameObject covers the cost. Activating deducts the cost, sums
 * the current production value of every Minion in the scene and multiplies it by a fixed factor.
 * It then shows the amount in the result panel and credits it through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    public class FastForwardTime : MonoBehaviour
    {
        private int ticketsCost = 5;

        [SerializeField] private Image buyButton;
        [SerializeField] private Sprite buyColorfulSpr;
        [SerializeField] private Sprite buyGraySpr;
        [SerializeField] private GameObject resultPanel;
        [SerializeField] private Text resultAmountText;
        [SerializeField] private Text costText;

        public int TicketsCost { get { return ticketsCost; }
            set { ticketsCost = value;
                costText.text = ticketsCost.ToString();
            } }

        public void OnSpentTicketsPanelOpen()
        {
            if (GetComponent<Tickets>().GetTicketsCount() >= ticketsCost)
            {
                buyButton.sprite = buyColorfulSpr;
                buyButton.raycastTarget = true;
            }
            else
            {
                buyButton.sprite = buyGraySpr;
                buyButton.raycastTarget = false;
            }
        }

        public void OnClick_Activate()
        {
            // Checked again on click because the count may have changed since the panel opened.
            if (GetComponent<Tickets>().GetTicketsCount() >= ticketsCost)
            {
                GetComponent<Tickets>().DecreaseTicketsCount(ticketsCost);
                SoundManager.Instance.PlaySound(Sounds.GotGift);
                // With two minions producing 3 and 2, the sum is 5 and the payout is 5 × 22200 =
                // 111000; with no minions the payout is zero, but the tickets are still spent.
                double coinsProduced = 0;
                Minion[] minionsOnField = GameObject.FindObjectsOfType<Minion>();

                for (int i = 0; i < minionsOnField.Length; i++)
                {
                    coinsProduced += minionsOnField[i].GetProduceCoinsValue();
                }

                coinsProduced *= 22200;

                resultPanel.SetActive(true);
                resultAmountText.text = Utilities.NiceCurrencyFormat(coinsProduced, 2);
                GameManager.Instance.AddCoins(coinsProduced);

                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tickets_Used_FastForwardTime);
            }
        }
    }
}
