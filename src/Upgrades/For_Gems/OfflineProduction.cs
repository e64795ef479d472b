using UnityEngine;

namespace Upgrades.For_Gems
{
    public class OfflineProduction : UpgradeBase
    {
        [SerializeField] private float baseOfflinePeriodSec = 7200f;
        [SerializeField] private float offlinePeriodPerLevelSec = 3600f;

        /// <summary>
        /// The longest absence, in seconds, that earns offline coins.
        /// </summary>
        public float GetCurrentOfflinePeriod()
        {
            return baseOfflinePeriodSec + CurrentLevel * offlinePeriodPerLevelSec;
        }
    }
}
