/*
 * Switches the shop between its tickets and bundles panels, showing the selected category's Up
 * button and the other category's Down button.
 */
using UnityEngine;

namespace Purchase
{
    public class ShopCategorySelectorUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject ticketsDownButton;
        [SerializeField]
        private GameObject ticketsUpButton;
        [SerializeField]
        private GameObject bundlesDownButton;
        [SerializeField]
        private GameObject bundlesUpButton;

        [SerializeField]
        private GameObject ticketsPanel;
        [SerializeField]
        private GameObject bundlesPanel;

        /// <summary>
        /// 0 selects tickets and 1 selects bundles. Any other value leaves the buttons and panels
        /// as they are.
        /// </summary>
        public void OnClick_SelectCategory(int category)
        {
            if (category == 0)
            {
                // Each category has an Up and a Down button object, and exactly one of each pair
                // is active after a switch.
                ticketsUpButton.SetActive(true);
                ticketsDownButton.SetActive(false);
                bundlesDownButton.SetActive(true);
                bundlesUpButton.SetActive(false);

                ticketsPanel.SetActive(true);
                bundlesPanel.SetActive(false);
            }
            else if (category == 1)
            {
                ticketsUpButton.SetActive(false);
                ticketsDownButton.SetActive(true);
                bundlesDownButton.SetActive(false);
                bundlesUpButton.SetActive(true);

                ticketsPanel.SetActive(false);
                bundlesPanel.SetActive(true);
            }
        }
    }
}
