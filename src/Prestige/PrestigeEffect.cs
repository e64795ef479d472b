/*
 * Plays the full-screen celebration shown after a prestige. ShowEffect opens the panel, starts six
 * animators, fills the texts for a gun-parts or tank result and hides one weapons element. One
 * second later AllowCloseEffect arms the close. After that, the next key or mouse press seen in
 * Update plays the Back animations, and half a second later ResetEffect restores the hidden
 * element and closes the panel. canCloseEffect is the only gate between these steps.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Prestige
{
    public class PrestigeEffect : MonoBehaviour
    {
        [SerializeField]
        private GameObject effectPanel;
        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Text descriptionText;
        [SerializeField]
        private Image prestigeTypeImage;

        [SerializeField]
        private Sprite gunsSpr;
        [SerializeField]
        private Sprite tankSpr;

        [SerializeField]
        private Animator titleAnim;
        [SerializeField]
        private Animator imageAnim;
        [SerializeField]
        private Animator nameAnim;
        [SerializeField]
        private Animator raysAnim;
        [SerializeField]
        private Animator mediumCircleAnim;
        [SerializeField]
        private Animator smallCircleAnim;

        /// <summary>
        /// Hidden while the effect is up. autoHideWeaponsElementWasActive records whether it was
        /// visible, so ResetEffect re-enables it only in that case.
        /// </summary>
        [SerializeField]
        private GameObject autoHideWeaponsElement;

        private bool canCloseEffect;
        private bool autoHideWeaponsElementWasActive;

        public void ShowEffect(PrestigeType type, int gunsParts = 0)
        {
            effectPanel.SetActive(true);
            titleAnim.SetTrigger("Start");
            imageAnim.SetTrigger("Start");
            nameAnim.SetTrigger("Start");
            raysAnim.SetTrigger("Forward");
            mediumCircleAnim.SetTrigger("Medium");
            smallCircleAnim.SetTrigger("Forward");
            SoundManager.Instance.PlaySound(Sounds.GotNewMinion);
            prestigeTypeImage.sprite = type == PrestigeType.Guns ? gunsSpr : tankSpr;
            nameText.text = type == PrestigeType.Guns ? "WEAPON DESTROYED!!" : "YOU BUILD A TANK!";
            // gunsParts is shown only for PrestigeType.Guns. Any other type shows the fixed
            // one-tank text and ignores it.
            descriptionText.text = type == PrestigeType.Guns ? "You got " + Utilities.NiceCurrencyFormat(gunsParts, 2) + " Gun Parts!" : "You got 1 new Tank!";
            if (autoHideWeaponsElement.activeSelf)
            {
                autoHideWeaponsElement.SetActive(false);
                autoHideWeaponsElementWasActive = true;
            }

            // Until this fires, Update ignores presses, so the effect stays up for at least one
            // second.
            Invoke("AllowCloseEffect", 1f);
        }

        private void AllowCloseEffect()
        {
            canCloseEffect = true;
        }

        private void Update()
        {
            if (Input.anyKeyDown)
            {
                if (canCloseEffect)
                {
                    // Cleared first so that further presses during the 0.5 s wait do not restart
                    // the Back animations.
                    canCloseEffect = false;
                    titleAnim.SetTrigger("Back");
                    imageAnim.SetTrigger("Back");
                    nameAnim.SetTrigger("Back");
                    raysAnim.SetTrigger("Back");
                    mediumCircleAnim.SetTrigger("Back");
                    smallCircleAnim.SetTrigger("Back");
                    Invoke("ResetEffect", 0.5f);
                }
            }
        }

        private void ResetEffect()
        {
            // Restores the default title text. ShowEffect overwrites it on every show.
            nameText.text = "NEW WEAPON DISCOVERED";
            if (autoHideWeaponsElementWasActive)
            {
                autoHideWeaponsElement.SetActive(true);
                autoHideWeaponsElementWasActive = false;
            }
            effectPanel.SetActive(false);
        }
    }
}
