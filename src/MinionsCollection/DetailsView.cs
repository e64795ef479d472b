/*
 * Shows the details panel for one collection item: its number, sprite, name and coin production,
 * with next and previous buttons and a rarity upgrade. OpenView stores the item and refreshes
 * everything. The navigation and upgrade handlers reuse the stored item, so OpenView must run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MinionsCollection 
{
    public class DetailsView : MonoBehaviour
    {
        [SerializeField] private GameObject panel;

        [SerializeField] private Text numberText;
        [SerializeField] private Text weaponNameText;
        [SerializeField] private Image weaponImage;
        [SerializeField] private Text baseProductionText;
        [SerializeField] private Text currentProductionText;
        [SerializeField] private Text rarenessFactorText;
        [SerializeField] private Animator smallRaysAnimator;
        [SerializeField] private Animator mediumRaysAnimator;
        [SerializeField] private Animator bigRaysAnimator;
        [SerializeField] private GameObject buttonNext;
        [SerializeField] private GameObject buttonPrevious;

        private Item item;

        public void OpenView(Item i)
        {
            item = i;
            panel.SetActive(true);
            panel.GetComponent<Animator>().SetTrigger("Open");
            numberText.text = (item.GetIndex() + 1).ToString();
            weaponImage.sprite = MinionsManager.Instance.Sprites[item.GetIndex()];
            string weaponName = MinionsManager.Instance.Names[item.GetIndex()];
            string[] nameParts = weaponName.Split('.');
            // The name needs at least one '.': for "3.Sword" the part after the first dot,
            // "Sword", is shown, and a name without a dot makes this index throw.
            weaponNameText.text = nameParts[1];        
           
            smallRaysAnimator.SetTrigger("Forward");
            mediumRaysAnimator.SetTrigger("Medium");
            bigRaysAnimator.SetTrigger("Forward");
            UpdateUI();
        }

        private void UpdateUI()
        {
            baseProductionText.text = Utilities.NiceCurrencyFormat(item.GetBaseProduction(), 2);
            
			// GetInt returns 0 when the key is unset, which falls back to LastUnlockedMinion.
			int last = PlayerPrefs.GetInt("HighestMinionLevelEvenReached");
			if (last == 0)
			{
                last = MinionsManager.Instance.LastUnlockedMinion;
			}
            // Next shows while the index is below that value and Previous while it is above 0,
            // which bounds the indices the navigation handlers request.
            buttonNext.SetActive((item.GetIndex() < last));
            buttonPrevious.SetActive((item.GetIndex() > 0));

            double baseProduction = item.GetBaseProduction() * ItemsCollection.Instance.GetProduceCoinsFactor(item.GetRarityLevel());
            double updateBoost = GameManager.Instance.TotalGold;
            // TotalGold acts as a percentage boost: base 200 with TotalGold 50 gives 2 per
            // percent, a boost of 100 and 300 in total.
            double onePercent = baseProduction / 100;
            double boostValue = onePercent * updateBoost;
            double finalProduction = baseProduction + boostValue;

            // The prestige factor and the double-coins state apply next: with a factor of 1.5, 300
            // becomes 450, and 900 while doubling is active.
            double xFactor = Prestige.StarsPrestige.Instance.GetXFactor() * finalProduction;
            double doubleProduction = DoubleCoinsProduction.Instance.IsActivated() ? xFactor * 2 : xFactor;
            currentProductionText.text = Utilities.NiceCurrencyFormat(doubleProduction, 2);
        }

        public void OnClick_Upgrade()
        {
            // Nothing happens when the balance is below the cost; the squash tween runs 0.25 s
            // each way before the sprite returns to normal scale.
            if (ItemsCollection.Instance.GetWEpx() >= item.GetWEpxCost())
            {
                item.UpgradeRarity();
                weaponImage.transform.DOScale(new Vector3(0.9f, 1.1f, 1), 0.25f).OnComplete(() =>
                weaponImage.transform.DOScale(Vector3.one, 0.25f));
                UpdateUI();
                SoundManager.Instance.PlaySound(Sounds.ButtonClick);
            }
        }

        public void OnClick_NextMinion()
        {
            OpenView(ItemsCollection.Instance.GetItem(item.GetIndex() + 1));
        }

        public void OnClick_PreviousMinion()
        {
            OpenView(ItemsCollection.Instance.GetItem(item.GetIndex() - 1));
        }

    }
}
