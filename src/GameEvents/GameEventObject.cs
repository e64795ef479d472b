/*
 * Handles a tap on a placed box. A weapon box opens the free panel when the WeaponBoxUsedBefore
 * flag is not 1 and the last unlocked minion is below Bee. Every other tap goes straight to a
 * rewarded video for the box's type. Either way the spawner's timer restarts, and the box shrinks
 * and is destroyed, freeing its cell at 0.4 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameEvents
{
    public class GameEventObject : MonoBehaviour
    {
        public void OnClick_Unbox()
        {
            GameEvent ge = GetComponent<GameEvent>();
            if (ge.EventType == EventType.WeaponBox)
            {
                bool weaponBoxUsedBefore = PlayerPrefs.GetInt("WeaponBoxUsedBefore") == 1;
                if (!weaponBoxUsedBefore && MinionsManager.Instance.LastUnlockedMinion < MinionInfo.Bee)
                {
                    GameEvents.Instance.ShowPanel(GetComponent<GameEvent>(), false);
                }
                else
                {
                    GameEvents.Instance.ShowVideoByTapOnBox(GetComponent<GameEvent>());
                }
            }
            else
            {
                GameEvents.Instance.ShowVideoByTapOnBox(GetComponent<GameEvent>());
            }

            GameEvents.Instance.GetComponent<BoxesSpawner>().StartTimer();

            // Turning off raycastTarget stops a second tap from running OnClick_Unbox again during
            // the shrink.
            GetComponent<Image>().raycastTarget = false;
            transform.DOScale(0f, 0.5f);

            Invoke("MakeCellEmpty", 0.4f);
            Destroy(gameObject, 0.5f);
        }

        private void MakeCellEmpty()
        {
            transform.parent.GetComponent<Cell>().IsEmpty = true;
        }
    }
}
