/*
 * Switches a ticket slot between its use button and an active-ticket display that shows a name, an
 * icon and a countdown. ActivateTicket shows the display with the given duration. Update counts it
 * down each frame in scaled game time and, once it is no longer positive, hides the display and
 * restores the button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    public class TicketActivated : MonoBehaviour
    {
        [SerializeField] private Text nameText;
        [SerializeField] private Text timerText;
        [SerializeField] private Image iconImage;
        [SerializeField] private GameObject useTicketButton;
        [SerializeField] private GameObject activeTicketObject;

        private bool isActivated;
        private float timer;

        public void ActivateTicket(string name, float seconds, Sprite icon)
        {
            useTicketButton.SetActive(false);
            activeTicketObject.SetActive(true);
            nameText.text = name;
            iconImage.sprite = icon;
            timer = seconds;
            isActivated = true;
        }

        private void Update()
        {
            if (isActivated)
            {
                // A duration of zero or less reverts the slot on the next frame without updating
                // the timer label.
                if (timer > 0)
                {
                    timer -= Time.deltaTime;
                    timerText.text = Utilities.FloatToTime(timer, "#00:00");
                }
                else
                {
                    isActivated = false;
                    activeTicketObject.SetActive(false);
                    useTicketButton.SetActive(true);
                }
            }
        }
    }
}
