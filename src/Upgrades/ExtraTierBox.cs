/*
 * Rolls for an extra-tier box at CurrentLevel × chancePerLevel; at level 0 it never succeeds.
 */
using UnityEngine;

namespace Upgrades
{
    public class ExtraTierBox : UpgradeBase
    {
        [SerializeField] private float chancePerLevel = 0.05f;

        public bool CanSpawnExtraTierBox()
        {
            return RollChance(chancePerLevel);
        }
    }
}
