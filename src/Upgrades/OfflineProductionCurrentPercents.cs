using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    /// <summary>
    /// Shows the offline-production percent of Upgrades[5] beside its upgrade item.
    /// </summary>
    public class OfflineProductionCurrentPercents : MonoBehaviour
    {
        [SerializeField] private Text percentsText;

        public void OnLevelUp(int level)
        {
            percentsText.text = UpgradesManager.Instance.Upgrades[5].GetComponent<For_Coins.OfflineProduction>().GetCurrentOfflineProductionMultiplier() + "%";
        }
    }
}
