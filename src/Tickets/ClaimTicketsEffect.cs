/*
 * Shows the reward panel for a granted number of tickets and, once the player confirms, plays the
 * claim animation and credits the tickets. Activate stores the amount. OnClick_Nice starts the
 * claim and hides the panel after 0.5 seconds. The coroutine then counts the top label up and
 * passes AddTickets as a callback, which hands the amount to the Tickets component on the same
 * GameObject.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    public class ClaimTicketsEffect : MonoBehaviour
    {
        [SerializeField] private GameObject watchedPanelResult;
        [SerializeField] private Animator iconAnimator;
        [SerializeField] private Animator ticketsCountAnimator;
        [SerializeField] private Text ticketsCountText;
        
        private int ticketsToAdd = 0;
        /// <summary>
        /// Blocks repeat confirms until HideWatchedPanel runs 0.5 seconds after a click.
        /// </summary>
        private bool canReceiveTickets = true;

        public void Activate(int ticketsCount)
        {
            watchedPanelResult.SetActive(true);
            iconAnimator.SetTrigger("Appear");
            ticketsCountAnimator.SetTrigger("Appear");
            ticketsCountText.text = "+" + ticketsCount;
            ticketsToAdd = ticketsCount;
        }

        public void OnClick_Nice()
        {
            if (canReceiveTickets)
            {
                canReceiveTickets = false;
                SoundManager.Instance.PlaySound(Sounds.GotGift);
                iconAnimator.SetTrigger("MoveToTop");
                Invoke("HideWatchedPanel", 0.5f);
                StartCoroutine(LerpTicketsText(ticketsToAdd));
            }
        }

        private void HideWatchedPanel()
        {
            watchedPanelResult.SetActive(false);
            canReceiveTickets = true;
        }

        private IEnumerator LerpTicketsText(int ticketsCount)
        {
            yield return new WaitForSeconds(0.5f);
            Tickets tickets = GetComponent<Tickets>();
            // Writes back the amount captured at click time, because AddTickets reads this field
            // rather than taking a parameter.
            ticketsToAdd = ticketsCount;
            // The label counts from the current total to the total plus the reward, e.g. 7 to 8
            // for one ticket. The credit itself only happens when GameAnims invokes the AddTickets
            // callback.
            GameAnims.lerpTextLabel(tickets.GetTicketsCountTopText(), tickets.GetTicketsCount(), tickets.GetTicketsCount() + ticketsCount, 0, () => AddTickets(), 1f);
        }

        private void AddTickets()
        {
            GetComponent<Tickets>().AddTickets(ticketsToAdd);
        }
    }
}
