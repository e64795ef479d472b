/*
 * Counts down, then drops one box onto a random free map cell. Three seconds after Start, Init
 * begins a 90-second countdown if the last unlocked minion is above 5 and featureEnable is set;
 * TwoInOneManager calls the public StartTimer to rearm it. Update ticks the timer and shows the
 * seconds left. When the timer runs out, Update sets allowedDropBox, and a box drops on the first
 * frame that has a free cell and zero tickets.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GameEvents.TwoInOne 
{
    public class TwoInOneBoxSpawner : MonoBehaviour
    {
        [SerializeField] private GameObject weaponBoxPrefab;
        [SerializeField] private Text debugText;
        [SerializeField] private Tickets.Tickets tickets;
        [SerializeField] private bool featureEnable;

        private bool activated;
        private float timer;
        private bool allowedDropBox;

        private void Start()
        {
            Invoke("Init", 3);
        }

        private void Init()
        {
            if (MinionsManager.Instance.LastUnlockedMinion > 5) 
            {
                StartTimer();
            }            
        }

        public void StartTimer()
        {
            if (featureEnable)
            {
                print("start timer");
                timer = 90;
                activated = true;
            }
        }

        void Update()
        {
            if (activated)
            {
                if (timer > 0)
                {
                    timer = timer - Time.deltaTime;
                    // The cast truncates, so 12.7 seconds left shows as 12.
                    debugText.text = "2 in 1 box in: " + ((int)timer).ToString();
                }
                else
                {
                    activated = false;
                    allowedDropBox = true;
                }
            }

            // DropBox clears allowedDropBox before its first yield, so only one coroutine starts
            // even though this is checked every frame.
            if (allowedDropBox && Map.Instance.IsFreeCellAvailable() && tickets.GetTicketsCount() == 0)
            {
                StartCoroutine(DropBox());
            }
        }

        private IEnumerator DropBox()
        {
            print("drop box");
            allowedDropBox = false;
            Transform cellTransform = Map.Instance.GetRndFreeCellTransform();
            // The cell is flagged as taken during the half-second wait; if IsReallyEmpty then
            // fails, another free cell is tried and the first one keeps the flag.
            cellTransform.GetComponent<Cell>().IsEmpty = false;
            yield return new WaitForSeconds(0.5f);
            if (cellTransform.GetComponent<Cell>().IsReallyEmpty())
            {
                GameObject box = Instantiate(weaponBoxPrefab);
                box.transform.SetParent(cellTransform);
                SoundManager.Instance.PlaySound(Sounds.DropBox);
                box.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, -65);
                box.transform.localScale = Vector3.one;
                box.transform.SetSiblingIndex(1);
            } 
            else
            {
                StartCoroutine(DropBox());
            }
        }
    }
}
