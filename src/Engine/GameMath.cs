/*
 * Precomputes per-tier coin output in a static list; FillList must run once before any lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public static class GameMath
    {
        public static double WeaponStartValue = 3.5;
        public static double WeaponFactor = 3.2f;

        static List<double> minionsProduceList = new List<double>();

        /// <summary>
        /// Tier 0 is 3.5, and each next tier multiplies by the factor, giving about 11.2 and 35.84.
        /// Tiers 11 through 504 are then halved. Entries are appended, so a repeat call grows the
        /// list.
        /// </summary>
        public static void FillList()
        {
            double produce = WeaponStartValue;

            minionsProduceList.Add(produce);

            for (int i = 0; i < 505; i++)
            {
                produce *= WeaponFactor;
                minionsProduceList.Add(produce);
            }


            for (int i = 11; i < 505; i++)
            {
                minionsProduceList[i] = minionsProduceList[i] / 2d;
            }
        }

        /// <summary>
        /// Throws for an index past the filled list, including before FillList.
        /// </summary>
        public static double GetCoinsAmountMinionProduce(int minionIndex)
        {
            return minionsProduceList[minionIndex];
        }

        public static void SetValueIntoMinionsProduceList(int index, double value)
        {
            minionsProduceList[index] = value;
        }
    }
}
