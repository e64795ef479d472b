/*
 * Holds the shop's buy factor, which each click flips between x1 and Max (any value but x1 goes to
 * x1), and shows it on a label as "x1" or "MAX" from Start on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    public class BuyingFactor : MonoBehaviour
    {
        [SerializeField] private Text buyFactorText;

        /// <summary>
        /// Neither serialized nor saved, so each run starts at the enum's default value.
        /// </summary>
        private BuyFactor buyFactor;

        private void Start()
        {
            ShowBuyFactor();
        }

        public BuyFactor GetBuyFactor()
        {
            return buyFactor;
        }

        public void OnClick_SwitchBuyFactor()
        {
            buyFactor = (buyFactor == BuyFactor.x1) ? BuyFactor.Max : BuyFactor.x1;
            ShowBuyFactor();
        }

        private void ShowBuyFactor()
        {
            buyFactorText.text = (buyFactor == BuyFactor.x1) ? "x1" : "MAX";
        }
    }
}
