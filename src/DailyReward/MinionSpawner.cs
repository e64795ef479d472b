/*
 * Defers one reward crate until the map has a free cell. AllowToSpawn stores the minion index and
 * sets a flag, Update polls every frame, and Spawn clears the flag before asking CratesManager for
 * the crate.
 */
using UnityEngine;

namespace DailyReward
{
    public class MinionSpawner : MonoBehaviour
    {
        private bool allowToSpawn;
        private int minionIndex;

        public void AllowToSpawn(int index)
        {
            minionIndex = index;
            allowToSpawn = true;
        }
        
        private void Update()
        {
            if (allowToSpawn && Map.Instance.IsFreeCellAvailable())
            {
                Spawn();
            }
        }

        private void Spawn()
        {
            allowToSpawn = false;
            CratesManager.Instance.SpawnCrate(minionIndex, true);
        }
    }
}
