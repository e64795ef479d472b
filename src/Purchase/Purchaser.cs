/*
 * Handles ticket purchases. Start turns on every remove-ads label, and both overloads end by
 * playing the ticket claim effect for the purchased count and removing ads.
 */
using UnityEngine.Purchasing;
using UnityEngine;

namespace Purchase
{
    public class Purchaser : MonoBehaviour
    {
        public static Purchaser Instance;

        [SerializeField]
        private GameObject[] eachPurchaseRemoveAdsLabel;
        [SerializeField]
        private Tickets.ClaimTicketsEffect claimTicketsEffect;

        private bool megaBundlePurchased;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            for (int i = 0; i < eachPurchaseRemoveAdsLabel.Length; i++)
            {
                eachPurchaseRemoveAdsLabel[i].SetActive(true);
            }
        }

        public void OnSuccesfulPurchaseTicket(int ticketsCount)
        {
            claimTicketsEffect.Activate(ticketsCount);
            AdsManager.Instance.RemoveAdsOnMakeAnyPurchase();
        }

        /// <summary>
        /// The pack's ticket count ends its product id, e.g. "tickets_15".
        /// </summary>
        public void OnSuccesfulPurchaseTicket(Product p)
        {
            // LastIndexOf gives -1 for an id without '_', so the whole id is then parsed and must
            // be a number.
            OnSuccesfulPurchaseTicket(int.Parse(p.definition.id.Substring(p.definition.id.LastIndexOf('_') + 1)));
        }
    }
}
