/*
 * Drops a batch of weapons onto free map cells after a weapon box reward. Both paths through
 * OnVideoWatched reset the counter and show the reward effect with onVideoEffectClose, which Start
 * wires to OnVideoEffectClosed. That handler starts a chain of coroutines, each spawning at most
 * one weapon before it starts the next. spawnedWeaponCounter is shared with
 * IncreaseSpawnedWeaponCounterFromDoubleBox and StopSpawning, which shorten the batch from
 * outside.
 */
using System.Collections;
using UnityEngine;

namespace GameEvents.WeaponBox 
{
    public class WeaponBoxManager : MonoBehaviour
    {
        public static WeaponBoxManager Instance;
        public int weaponsToSpawn = 18;
        [SerializeField] private Sprite rewardSprite;

        private int spawnedWeaponCounter;
        public System.Action onVideoEffectClose;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            onVideoEffectClose += OnVideoEffectClosed;
        }

        [ContextMenu("On Video Watched")]
        public void OnVideoWatched(bool forFree)
        {
            if (forFree)
            {
                spawnedWeaponCounter = 0;
                Features.VideoWatchedEffect.Instance.ShowEffect("+18 NEW WEAPONS DROPPING NOW. cool!", rewardSprite, onVideoEffectClose);
            }
            else
            {
                Facebook.FacebookAnalyticsManager.TrackEvent("weaponbox_shown");
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_WeaponBox);
                ShowEffect();
            }
        }

        public void ShowEffect()
        {
            spawnedWeaponCounter = 0;
            Features.VideoWatchedEffect.Instance.ShowEffect("+18 NEW WEAPONS DROPPING NOW. cool!", rewardSprite, onVideoEffectClose);
        }

        public void OnVideoEffectClosed()
        {
            StartCoroutine(SpawnWeaponsCoroutine(1));
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.weaponBoxBoosterVideoClicked);
        }

        /// <summary>
        /// With a free cell, a weapon spawns, the counter rises after 0.3 s and the next link
        /// starts after 0.1 s, about 0.4 s per weapon; without a free cell, the link retries after
        /// a second without counting. The chain ends once the counter reaches weaponsToSpawn, so
        /// the default batch of 18 takes roughly 7 s after the first second.
        /// </summary>
        private IEnumerator SpawnWeaponsCoroutine(float delay)
        {
            // The flag is written on every link, before the delay.
            PlayerPrefs.SetInt("WeaponBoxUsedBefore", 1);
            yield return new WaitForSeconds(delay);
            if (Map.Instance.IsFreeCellAvailable())
            {
                if (spawnedWeaponCounter < weaponsToSpawn)
                {
                    int minionIndex = Upgrades.UpgradesManager.Instance.Upgrades[1].GetComponent<Upgrades.BetterBoxes>().GetMinionIndex();
                    MinionsManager.Instance.SpawnMinionExecute(Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>(), null, minionIndex, 0.25f, false);
                    yield return new WaitForSeconds(0.3f);
                    spawnedWeaponCounter++;
                    StartCoroutine(SpawnWeaponsCoroutine(0.1f));
                }
            }
            else
            {
                StartCoroutine(SpawnWeaponsCoroutine(1f));
            }
        }

        /// <summary>
        /// Lets a weapon from a double box count toward the batch, so the chain spawns one fewer.
        /// </summary>
        public void IncreaseSpawnedWeaponCounterFromDoubleBox()
        {
            spawnedWeaponCounter++;
        }

        /// <summary>
        /// The next link sees the counter at the limit and stops; a link already in its 0.3 s wait
        /// still finishes its spawn.
        /// </summary>
        public void StopSpawning()
        {
            spawnedWeaponCounter = weaponsToSpawn;
        }

        public void Test_SpawnWeapons()
        {
            StartCoroutine(Test_SpawnWeaponsCoroutine(0.1f));
        }

        /// <summary>
        /// Unlike the counted chain, this one has no limit: it spawns or retries every 0.1 s for as
        /// long as the object runs it.
        /// </summary>
        private IEnumerator Test_SpawnWeaponsCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (Map.Instance.IsFreeCellAvailable())
            {
                int minionIndex = Upgrades.UpgradesManager.Instance.Upgrades[1].GetComponent<Upgrades.BetterBoxes>().GetMinionIndex();
                MinionsManager.Instance.SpawnMinionExecute(Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>(), null, minionIndex, 0.05f, false);
                yield return new WaitForSeconds(0.15f);
                StartCoroutine(Test_SpawnWeaponsCoroutine(0.1f));
            }
            else
            {
                StartCoroutine(Test_SpawnWeaponsCoroutine(0.1f));
            }
        }
    } 
}
