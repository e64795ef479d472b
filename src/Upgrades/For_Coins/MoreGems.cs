using UnityEngine;

namespace Upgrades.For_Coins
{
    /// <summary>
    /// A chance of a gem on each merge.
    /// </summary>
    public class MoreGems : UpgradeBase
    {
        public GameObject GemPrefab;

        [SerializeField] private float chancePerLevel = 0.05f;

        public bool CanSpawnRandomGem()
        {
            return RollChance(chancePerLevel);
        }
    }
}
