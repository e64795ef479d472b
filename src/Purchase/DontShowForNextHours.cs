/*
 * Remembers, in the PlayerPrefs key TimeToShowSpecialOfferNote, a time before which the special
 * offer note stays hidden. OnClick_Hide toggles the opt-out and stores either now plus 12 hours or
 * now. CanShow compares the stored time with the clock. Show opens the note only when allowed,
 * while the mark object reflects the opt-out.
 */
using System;
using UnityEngine;

namespace Purchase
{
    public class DontShowForNextHours : MonoBehaviour
    {
        [SerializeField]
        private GameObject obj;
        [SerializeField]
        private GameObject markObject;

        /// <summary>
        /// Used as it stands when no time is stored, so a first run can show the note.
        /// </summary>
        private bool canShow = true;

        private DateTime timeToShow = new DateTime();

        public bool CanShow()
        {
            if (PlayerPrefs.HasKey("TimeToShowSpecialOfferNote"))
            {
                timeToShow = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("TimeToShowSpecialOfferNote")));
                // A negative result means the stored time has passed. For example, stored 08:00
                // and now 09:00 gives -3600 s, which allows showing.
                if ((timeToShow - DateTime.Now).TotalSeconds < 0)
                {
                    canShow = true;
                }
                else
                {
                    canShow = false;
                }
            }
            return canShow;
        }

        public void Show()
        {
            if (canShow)
            {
                obj.SetActive(true);
            }
            markObject.SetActive(!canShow);
        }

        public void OnClick_Hide()
        {
            canShow = !canShow;

            if (canShow == false)
            {
                timeToShow = DateTime.Now.AddHours(12);
            }
            else
            {
                // Toggling the opt-out off stores the current time, which CanShow then treats as
                // already passed.
                timeToShow = DateTime.Now;
            }

            PlayerPrefs.SetString("TimeToShowSpecialOfferNote", timeToShow.ToBinary().ToString());

            markObject.SetActive(!canShow);
        }

        public void OnClosePanel()
        {
            obj.SetActive(false);
        }

        [ContextMenu("Test_ReduceTimerBy12Hours")]
        public void Test_ReduceTimerBy12Hours()
        {
            timeToShow = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("TimeToShowSpecialOfferNote")));
            timeToShow = timeToShow.AddHours(-12);
            PlayerPrefs.SetString("TimeToShowSpecialOfferNote", timeToShow.ToBinary().ToString());
        }
    }
}
