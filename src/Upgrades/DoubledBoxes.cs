/*
 * Rolls for a doubled box at CurrentLevel × chancePerLevel: level 4 at 0.05 gives a 20% chance.
 */
using UnityEngine;

namespace Upgrades
{
    public class DoubledBoxes : UpgradeBase
    {
        [SerializeField] private float chancePerLevel = 0.05f;

        public bool CanSpawnDoubleBox()
        {
            return RollChance(chancePerLevel);
        }
    }
}
