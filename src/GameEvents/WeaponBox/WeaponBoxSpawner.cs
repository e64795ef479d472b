/*
 * Drops a single weapon event box on a free cell after a 60-second countdown. Init runs three
 * seconds after Start and starts the countdown for players past MinionInfo.Butterfly or with any
 * gold or stars. When the countdown ends, a box drops on the first frame with a free cell and no
 * matching minions on the map; ForceDrop skips both the countdown and the matching check.
 * DropBoxes does nothing if a weapon box event already exists. The countdown does not restart by
 * itself, so another box needs StartTimer again.
 */
using System.Collections;
using UnityEngine;

namespace GameEvents.WeaponBox 
{
    public class WeaponBoxSpawner : MonoBehaviour
    {
        [SerializeField] private GameObject weaponBoxPrefab;

        private bool activated;
        private float timer;
        private bool allowedDropBox;
        private bool forceDrop;

        private void Start()
        {
            Invoke("Init", 3);
        }

        private void Init()
        {
            if (MinionsManager.Instance.LastUnlockedMinion > MinionInfo.Butterfly) 
            {
                StartTimer();
            }
            else if (GameManager.Instance.TotalGold > 0 || GameManager.Instance.TotalStars > 0 )
            {
                StartTimer();
            }
        }

        public void ForceDrop()
        {
            forceDrop = true;
        }

        public void StartTimer()
        {
            timer = 60;
            activated = true;
        }

        void Update()
        {
            if (activated)
            {
                if (timer > 0)
                {
                    timer = timer - Time.deltaTime;
                }
                else
                {
                    activated = false;
                    allowedDropBox = true;
                }
            }

            // allowedDropBox stays set until both map conditions hold, so the drop waits instead
            // of being lost.
            if (allowedDropBox && (!Map.Instance.HaveTheSameMinionsOnMap()) && Map.Instance.IsFreeCellAvailable())
            {
                DropBoxes();
            }

            if (forceDrop && Map.Instance.IsFreeCellAvailable())
            {
                // Cleared before dropping, so each ForceDrop call gives at most one drop.
                forceDrop = false;
                DropBoxes();
            }
        }

        private void DropBoxes()
        {
            // Cleared even when a box already exists, so that request is used up without a drop.
            allowedDropBox = false;
            if (!IsSpawnedWeaponBoxExist())
            {
                StartCoroutine(DropBox());
            }
        }

        private IEnumerator DropBox()
        {
            Transform cellTransform = Map.Instance.GetRndFreeCellTransform();
            // Flags the cell as taken over the half-second wait; if the cell turns out not to be
            // empty, another random free cell is tried.
            cellTransform.GetComponent<Cell>().IsEmpty = false;
            yield return new WaitForSeconds(0.5f);
            if (cellTransform.GetComponent<Cell>().IsReallyEmpty())
            {
                GameObject box = Instantiate(weaponBoxPrefab);
                box.transform.SetParent(cellTransform);
                SoundManager.Instance.PlaySound(Sounds.DropEventBox);
                // Phones and tablets get their own offset and scale; any other DeviceType keeps
                // the prefab's layout.
                if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                {
                    box.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, -65);
                    box.transform.localScale = Vector3.one;
                }
                else if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
                {
                    box.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -65);
                    box.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                    if (box != null)
                    {
                        // Tablets turn the animator off, so only phones get the Wiggle trigger
                        // below.
                        box.GetComponent<Animator>().enabled = false;
                    }
                }
                box.transform.SetSiblingIndex(1);
                yield return new WaitForSeconds(1);
                if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                {
                    // The box may be destroyed during the one-second wait.
                    if (box != null)
                    {
                        box.GetComponent<Animator>().SetTrigger("Wiggle");
                    }
                }
            } 
            else
            {
                StartCoroutine(DropBox());
            }
        }

        private bool IsSpawnedWeaponBoxExist()
        {
            // Scans every active GameEvent in the scene; this runs only when a drop is due.
            GameEvent[] events = FindObjectsOfType<GameEvent>();
            for (int i = 0; i < events.Length; i++)
            {
                if (events[i].EventType == EventType.WeaponBox)
                {
                    return true;
                }
            }

            return false;
        }

        [ContextMenu("Test_SpawnBox")]
        public void Test_SpawnBox()
        {
            allowedDropBox = true;
        }
    }
}
