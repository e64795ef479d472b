/*
 * Lets the player spend tickets on a weapon box. When the spend panel opens, the buy button is
 * coloured and clickable only if the Tickets component on the same GameObject holds at least the
 * cost. Activating deducts the cost, plays a sound, logs an event, closes the panel and shows the
 * weapon box effect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    public class DropWeaponBox : MonoBehaviour
    {
        private int ticketsCost = 2;

        [SerializeField] private Image buyButton;
        [SerializeField] private Sprite buyColorfulSpr;
        [SerializeField] private Sprite buyGraySpr;
        [SerializeField] private GameObject spentTicketsPanel;
        [SerializeField] private GameEvents.WeaponBox.WeaponBoxManager weaponBoxManager;
        [SerializeField] private Text costText;

        /// <summary>
        /// Setting the cost also rewrites its label, so costText must be assigned before any write.
        /// </summary>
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
            // Checked again on click because the count may have changed since the panel opened;
            // with too few tickets nothing happens.
            if (GetComponent<Tickets>().GetTicketsCount() >= ticketsCost)
            {
                GetComponent<Tickets>().DecreaseTicketsCount(ticketsCost);
                SoundManager.Instance.PlaySound(Sounds.GotGift);

                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tickets_Used_WeaponsBox);
                spentTicketsPanel.SetActive(false);
                weaponBoxManager.ShowEffect();
            }
        }
    }
}
