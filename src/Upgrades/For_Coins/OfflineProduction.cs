using UnityEngine;

namespace Upgrades.For_Coins
{
    public class OfflineProduction : UpgradeBase
    {
        [SerializeField] private int percentsPerLevel = 1;

        /// <summary>
        /// The percent of production earned while away; level 0 gives one level's worth.
        /// </summary>
        public int GetCurrentOfflineProductionMultiplier()
        {
            return (CurrentLevel + 1) * percentsPerLevel;
        }

        protected override void ApplyEffect()
        {
            if (UIItem != null && UIItem.GetComponent<OfflineProductionCurrentPercents>() != null)
            {
                UIItem.GetComponent<OfflineProductionCurrentPercents>().OnLevelUp(CurrentLevel);
            }
        }
    }
}
