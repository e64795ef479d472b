/*
 * The gold prestige multiplier grows linearly with the level: level 3 at 0.1 per level gives 1.3.
 */
using UnityEngine;

namespace Upgrades.For_Gems
{
    public class MoreGold : UpgradeBase
    {
        [SerializeField] private float multiplierPerLevel = 0.1f;

        public float GetGoldPrestigeMultiplier()
        {
            return 1f + CurrentLevel * multiplierPerLevel;
        }
    }
}
