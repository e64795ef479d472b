/*
 * Counts down a placed box's lifetime on a shrinking fill bar, then removes the box. StartTimer
 * loads GameEvents.Instance.DestroyBoxTimer, and Update lowers the timer each frame, setting
 * fillAmount to the fraction left; for example, 6 of 10 seconds gives 0.6. At zero the box
 * restarts the spawner's timer, shrinks over 0.5 seconds and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameEvents
{
    public class DestroyBoxSlider : MonoBehaviour
    {
        [SerializeField]
        private Image progressbar;

        private float timer;

        public void StartTimer()
        {
            timer = GameEvents.Instance.DestroyBoxTimer;
        }

        private void Update()
        {
            // Before StartTimer is called the timer is 0, so nothing counts down.
            if (timer > 0)
            {
                timer -= Time.deltaTime;

                progressbar.fillAmount = timer / GameEvents.Instance.DestroyBoxTimer;

                if (timer <= 0)
                {
                    DestroyBox();
                }
            }
        }

        private void DestroyBox()
        {
            GameEvents.Instance.GetComponent<BoxesSpawner>().StartTimer();
            SoundManager.Instance.PlaySound(Sounds.BoxOpen);

            // Turning off raycastTarget stops taps on the box while it shrinks away.
            GetComponent<Image>().raycastTarget = false;
            transform.DOScale(0f, 0.5f);

            // The cell is freed at 0.4 seconds, before the object is destroyed at 0.5
            // seconds, while the parent still exists.
            Invoke("MakeCellEmpty", 0.4f);
            Destroy(gameObject, 0.5f);
        }

        private void MakeCellEmpty()
        {
            transform.parent.GetComponent<Cell>().IsEmpty = true;
        }
    }
}
