/*
 * Drops reward boxes onto random free map cells on a repeating random timer. Init runs three
 * seconds after start and begins the timer only for players past the Butterfly minion or with gold
 * or stars. StartTimer picks a delay. Update counts it down, then sets allowDropBox and calls
 * SpawnBox on every frame that has a free cell. SpawnBox waits for a rewarded video, picks at
 * random among the box types that both boxPrefabs and the game state allow, and places one.
 * DestroyBoxSlider, GameEventObject and DropFirstBoxForFree call StartTimer again, which begins
 * the next cycle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameEvents
{
    public class BoxesSpawner : MonoBehaviour
    {
        /// <summary>
        /// Bounds in seconds for the random delay before the next drop. Random.Range with floats
        /// returns a value between them, for example 104.3 with the defaults of 90 and 120.
        /// </summary>
        public float SpawnBoxMinSec = 90;
        public float SpawnBoxMaxSec = 120;

        /// <summary>
        /// The four box prefabs that AddBox can put into boxPrefabs, one for each drop type.
        /// SpawnBox also uses speedBoostBox directly when it adds a speed box.
        /// </summary>
        [SerializeField]
        private GameEvent weaponsBox;
        [SerializeField]
        private GameEvent magnetBox;
        [SerializeField]
        private GameEvent coinsBox;
        [SerializeField]
        private GameEvent speedBoostBox;

        /// <summary>
        /// The box types allowed to drop. SpawnBox finds entries in it by EventType through GetBox,
        /// while the Test_ methods take entries by position 0, 1 and 2. AddBox does not check for
        /// duplicates, so adding a type twice stores it twice.
        /// </summary>
        [SerializeField]
        private List<GameEvent> boxPrefabs;
        [SerializeField]
        private Tickets.MagnetMerge magnetMerge;
        /// <summary>
        /// Used only by DropFirstBoxForFree, whatever boxPrefabs holds.
        /// </summary>
        [SerializeField]
        private GameEvent freeWeaponBox;
        /// <summary>
        /// Rebuilt from scratch on each SpawnBox attempt that has a video available.
        /// </summary>
        private List<GameEvent> availableBoxesList;
        /// <summary>
        /// activated is true while the countdown runs. allowDropBox is true from the moment the
        /// countdown expires until SpawnBox clears it.
        /// </summary>
        private bool activated;
        private float timer;
        private bool allowDropBox;

        private void Start()
        {
            Invoke("Init", 3f);
        }

        private void Init()
        {
            // If neither condition holds, no timer starts here, and boxes drop only once something
            // else calls StartTimer.
            if (MinionsManager.Instance.LastUnlockedMinion > MinionInfo.Butterfly)
            {
                StartTimer();
            }
            else if (GameManager.Instance.TotalGold > 0 || GameManager.Instance.TotalStars > 0)
            {
                StartTimer();
            }
        }

        public void AddBox(EventType ev)
        {
            // An unassigned list is created so that Add works. EventType values without a case
            // here, such as TicketsBox, add nothing.
            if (boxPrefabs == null)
            {
                boxPrefabs = new List<GameEvent>();
            }

            switch (ev)
            {
                case EventType.CoinsBox:
                    boxPrefabs.Add(this.coinsBox);
                    break;

                case EventType.MagnetBox:
                    boxPrefabs.Add(this.magnetBox);
                    break;

                case EventType.WeaponBox:
                    boxPrefabs.Add(this.weaponsBox);
                    break;

                case EventType.SpeedBoostBox:
                    boxPrefabs.Add(this.speedBoostBox);
                    break;
            }
        }

        public void RemoveBox(EventType ev)
        {
            if (boxPrefabs == null)
            {
                boxPrefabs = new List<GameEvent>();
            }

            // The loop runs backwards so that RemoveAt does not shift an unchecked entry into the
            // index just checked. Every entry of the type is removed, duplicates included.
            for (int i = boxPrefabs.Count - 1; i >= 0; i--)
            {
                if (boxPrefabs[i].EventType == ev)
                {
                    boxPrefabs.RemoveAt(i);
                }
            }
        }

        public bool Contains(EventType ev)
        {
            if (boxPrefabs == null)
            {
                // A null list holds no types, so Contains returns false without creating the list.
                return false;
            }

            for (int i = 0; i < boxPrefabs.Count; i++)
            {
                if (boxPrefabs[i].EventType == ev)
                {
                    return true;
                }
            }

            return false;
        }

        public void StartTimer()
        {
            // Calling this while a countdown runs restarts it with a new random delay. It does not
            // touch allowDropBox.
            timer = UnityEngine.Random.Range(SpawnBoxMinSec, SpawnBoxMaxSec);
            activated = true;
        }

        /// <summary>
        /// Places the free weapon box on a random free cell with the same layout steps as SpawnBox.
        /// It then starts the normal timer.
        /// </summary>
        public void DropFirstBoxForFree()
        {
            Transform transEmpty = Map.Instance.GetRndFreeCellTransform();

            // With no usable cell (a full board) the free box is skipped, and the cell is marked
            // occupied only when the box goes in.
            if (transEmpty != null && transEmpty.GetComponent<Cell>().IsReallyEmpty())
            {
                transEmpty.GetComponent<Cell>().IsEmpty = false;
                var ev = Instantiate(this.freeWeaponBox.gameObject);
                ev.transform.SetParent(transEmpty);
                SoundManager.Instance.PlaySound(Sounds.DropEventBox);

                // Phones place the box at (65, -65) at full scale and trigger the Wiggle
                // animation. Tablets place it at (55, -65) at 0.9 scale with the Animator turned
                // off. Any other device type keeps the prefab's own position and scale.
                if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                {
                    ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, -65);
                    ev.transform.localScale = Vector3.one;
                    ev.GetComponent<Animator>().SetTrigger("Wiggle");
                }
                else if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
                {
                    ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -65);
                    ev.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                    if (ev != null)
                        ev.GetComponent<Animator>().enabled = false;
                }

                // Index 1 places the box right after the cell's first child in the UI order, so it
                // draws over that child and under any later siblings.
                ev.transform.SetSiblingIndex(1);
                // Starts the box's expiry countdown. DestroyBoxSlider counts down only while its
                // timer is above 0, so a box placed without this call never expires.
                ev.GetComponent<DestroyBoxSlider>().StartTimer();

                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.DropFreeWeaponsBox);
            }
            // Runs whether or not a box was placed, so a full board still starts the next cycle.
            StartTimer();
        }

        void Update()
        {
            if (activated)
            {
                if (timer > 0)
                {
                    // Time.deltaTime is scaled, so during a speed boost at timeScale 2 the
                    // countdown runs twice as fast in real time.
                    timer -= Time.deltaTime;
                }
                else
                {
                    // The countdown stops here and does not start again until StartTimer is
                    // called.
                    activated = false;
                    allowDropBox = true;
                }
            }

            if (allowDropBox)
            {
                // While allowDropBox stays true, SpawnBox is attempted on every frame with a free
                // cell. This includes frames where no video is ready yet.
                if(Map.Instance.IsFreeCellAvailable())
                    SpawnBox();
            }
        }

        private void SpawnBox()
        {
            // With no rewarded video available nothing changes, and Update tries again on the next
            // frame.
            if (AdsManager.Instance.IsVideoAvailable())
            {
                // Cleared first, so Update stops calling SpawnBox. From here on, retries come only
                // from the Invoke below or from the else branch at the end.
                allowDropBox = false;
                // A magnet box is eligible only while the magnet is off. A weapon box is eligible
                // only when HaveThreeOrLessTheSameMinionsOnMap returns true. A coins box is always
                // considered. A speed box is eligible only at timeScale 1, which rules it out
                // during a running boost (2) or a pause (0). Each one also has to be present in
                // boxPrefabs.
                bool magnetActivate = !magnetMerge.IsActivated();
                bool haveMergedMinions = Map.Instance.HaveThreeOrLessTheSameMinionsOnMap();
                bool inGame = Time.timeScale == 1;

                availableBoxesList = new List<GameEvent>();

                if (magnetActivate)
                {
                    var box = GetBox(EventType.MagnetBox);
                    if (box != null)
                        availableBoxesList.Add(box);
                }

                if (haveMergedMinions)
                {
                    var box = GetBox(EventType.WeaponBox);
                    if (box != null)
                        availableBoxesList.Add(box);
                }

                {
                    var box = GetBox(EventType.CoinsBox);
                    if (box != null)
                        availableBoxesList.Add(box);
                }

                if (inGame)
                {
                    var box = GetBox(EventType.SpeedBoostBox);
                    if (box != null)
                        availableBoxesList.Add(speedBoostBox);
                }

                GameObject box1;
                if (availableBoxesList.Count > 0)
                {
                    // Random.Range with ints excludes the upper bound, so with 3 eligible boxes
                    // the index is 0, 1 or 2, each equally likely.
                    box1 = availableBoxesList[Random.Range(0, availableBoxesList.Count)].gameObject;
                }
                else
                {
                    // When no type is eligible, the whole check runs again in 2 seconds through
                    // Invoke, and allowDropBox stays false meanwhile.
                    Invoke("SpawnBox", 2f);
                    return;
                }

                if (box1 != null)
                {
                    Transform transEmpty = Map.Instance.GetRndFreeCellTransform();

                    if (transEmpty != null && transEmpty.GetComponent<Cell>().IsReallyEmpty())
                    {
                        transEmpty.GetComponent<Cell>().IsEmpty = false;
                        var ev = Instantiate(box1);
                        ev.transform.SetParent(transEmpty);
                        SoundManager.Instance.PlaySound(Sounds.DropEventBox);

                        if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                        {
                            ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, -65);
                            ev.transform.localScale = Vector3.one;
                            ev.GetComponent<Animator>().SetTrigger("Wiggle");
                        }
                        else if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
                        {
                            ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -65);
                            ev.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                            if (ev != null)
                                ev.GetComponent<Animator>().enabled = false;
                        }

                        ev.transform.SetSiblingIndex(1);
                        ev.GetComponent<DestroyBoxSlider>().StartTimer();

                        // Logs a drop event for the placed type. Other types log nothing.
                        switch (ev.GetComponent<GameEvent>().EventType)
                        {
                            case EventType.CoinsBox:
                                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.coinBoxBoosterDropOnField);
                                break;

                            case EventType.MagnetBox:
                                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.magnetBoxBoosterDropOnField);
                                break;

                            case EventType.WeaponBox:
                                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.weaponBoxBoosterDropOnField);
                                break;

                            case EventType.SpeedBoostBox:
                                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.speedBoxBoosterDropOnField);
                                break;
                        }
                    }
                    else
                    {
                        // The board filled up during a retry (or the cell is taken): Update tries
                        // again once a cell is free.
                        allowDropBox = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first entry of the given type, or null when there is none.
        /// </summary>
        private GameEvent GetBox(EventType ev)
        {
            for (int i = 0; i < boxPrefabs.Count; i++)
            {
                if (boxPrefabs[i].EventType == ev)
                {
                    return boxPrefabs[i];
                }
            }

            return null;
        }

        [ContextMenu("Test_DecreaseTimer")]
        public void Test_DecreaseTimer()
        {
            // Only shortens the remaining delay. For example, 110 seconds left becomes 10, while a
            // value already at or below 100 expires on the next Update that runs while activated.
            timer -= 100;
        }

        /// <summary>
        /// Drops whichever prefab sits at boxPrefabs index 0, ignoring the timer and eligibility
        /// rules. The first GetRndFreeCellTransform call only checks that some free cell exists.
        /// </summary>
        public void Test_DropWeaponBox()
        {
            if (Map.Instance.GetRndFreeCellTransform() != null)
            {
                allowDropBox = false;
                GameObject box1 = null;
                box1 = boxPrefabs[0].gameObject;

                Transform transEmpty = Map.Instance.GetRndFreeCellTransform();
                transEmpty.GetComponent<Cell>().IsEmpty = false;

                if (transEmpty.GetComponent<Cell>().IsReallyEmpty())
                {
                    GameObject ev = Instantiate(box1);
                    ev.transform.SetParent(transEmpty);
                    SoundManager.Instance.PlaySound(Sounds.DropEventBox);

                    if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                    {
                        ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, -65);
                        ev.transform.localScale = Vector3.one;
                        ev.GetComponent<Animator>().SetTrigger("Wiggle");
                    }
                    else if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
                    {
                        ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -65);
                        ev.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                        if (ev != null)
                            ev.GetComponent<Animator>().enabled = false;
                    }

                    ev.transform.SetSiblingIndex(1);
                    ev.GetComponent<DestroyBoxSlider>().StartTimer();
                }
            }
        }

        public void Test_DropMagnetBox()
        {
            if (Map.Instance.GetRndFreeCellTransform() != null)
            {
                allowDropBox = false;
                GameObject box1 = null;
                // Takes the prefab at boxPrefabs index 1, whatever its type.
                box1 = boxPrefabs[1].gameObject;

                Transform transEmpty = Map.Instance.GetRndFreeCellTransform();
                transEmpty.GetComponent<Cell>().IsEmpty = false;

                if (transEmpty.GetComponent<Cell>().IsReallyEmpty())
                {
                    GameObject ev = Instantiate(box1);
                    ev.transform.SetParent(transEmpty);
                    SoundManager.Instance.PlaySound(Sounds.DropEventBox);

                    if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                    {
                        ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, -65);
                        ev.transform.localScale = Vector3.one;
                        ev.GetComponent<Animator>().SetTrigger("Wiggle");
                    }
                    else if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
                    {
                        ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -65);
                        ev.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                        if (ev != null)
                            ev.GetComponent<Animator>().enabled = false;
                    }

                    ev.transform.SetSiblingIndex(1);
                    ev.GetComponent<DestroyBoxSlider>().StartTimer();
                }
            }
        }

        public void Test_DropCoinsBox()
        {
            if (Map.Instance.GetRndFreeCellTransform() != null)
            {
                allowDropBox = false;
                GameObject box1 = null;
                // Takes the prefab at boxPrefabs index 2, whatever its type.
                box1 = boxPrefabs[2].gameObject;

                Transform transEmpty = Map.Instance.GetRndFreeCellTransform();
                transEmpty.GetComponent<Cell>().IsEmpty = false;

                if (transEmpty.GetComponent<Cell>().IsReallyEmpty())
                {
                    GameObject ev = Instantiate(box1);
                    ev.transform.SetParent(transEmpty);
                    SoundManager.Instance.PlaySound(Sounds.DropEventBox);

                    if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                    {
                        ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, -65);
                        ev.transform.localScale = Vector3.one;
                        ev.GetComponent<Animator>().SetTrigger("Wiggle");
                    }
                    else if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
                    {
                        ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -65);
                        ev.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                        if (ev != null)
                            ev.GetComponent<Animator>().enabled = false;
                    }

                    ev.transform.SetSiblingIndex(1);
                    ev.GetComponent<DestroyBoxSlider>().StartTimer();
                }
            }
        }

        public void Test_DropX2TimeBox()
        {
            if (Map.Instance.GetRndFreeCellTransform() != null)
            {
                allowDropBox = false;
                GameObject box1 = null;
                // Uses the speedBoostBox field directly, so this works even when the speed box is
                // not in boxPrefabs.
                box1 = speedBoostBox.gameObject;

                Transform transEmpty = Map.Instance.GetRndFreeCellTransform();
                transEmpty.GetComponent<Cell>().IsEmpty = false;

                if (transEmpty.GetComponent<Cell>().IsReallyEmpty())
                {
                    GameObject ev = Instantiate(box1);
                    ev.transform.SetParent(transEmpty);
                    SoundManager.Instance.PlaySound(Sounds.DropEventBox);

                    if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                    {
                        ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, -65);
                        ev.transform.localScale = Vector3.one;
                        ev.GetComponent<Animator>().SetTrigger("Wiggle");
                    }
                    else if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
                    {
                        ev.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -65);
                        ev.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                        if (ev != null)
                            ev.GetComponent<Animator>().enabled = false;
                    }

                    ev.transform.SetSiblingIndex(1);
                    ev.GetComponent<DestroyBoxSlider>().StartTimer();
                }
            }
        }
    }
}
