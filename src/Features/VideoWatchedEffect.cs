/*
 * Shows a modal panel with a caller's text and icon, and runs the caller's callback when the
 * player closes it. ShowEffect starts a coroutine that fills the panel at once but arms closing
 * only after half a second. OnClick_Close then disarms, hides the panel and invokes the stored
 * callback. Awake puts the component in Instance, and the box managers reach the single panel
 * through it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Features
{
    public class VideoWatchedEffect : MonoBehaviour
    {
        public static VideoWatchedEffect Instance;
        [SerializeField]
        private GameObject panel;
        [SerializeField]
        private Text descriptionText;
        [SerializeField]
        private Image icon;

        private System.Action closeCollback;
        private bool canClose;

        private void Awake()
        {
            Instance = this;
        }

        public void ShowEffect(string description, Sprite iconSpr, System.Action closePanelCollback)
        {
            StartCoroutine(ShowEffectCoroutine(description, iconSpr, closePanelCollback));
        }

        private System.Collections.IEnumerator ShowEffectCoroutine(string description, Sprite iconSpr, System.Action closePanelCollback)
        {
            panel.SetActive(true);
            SoundManager.Instance.PlaySound(Sounds.NewMinionDiscovered);

            icon.sprite = iconSpr;
            descriptionText.text = description;

            yield return new WaitForSeconds(0.5f);

            // The callback is stored and closing is armed only after the 0.5 second wait. Taps
            // during the wait do nothing because canClose is still false.
            closeCollback = closePanelCollback;
            canClose = true;
        }

        public void OnClick_Close()
        {
            if (canClose)
            {
                // Cleared before anything else, so further taps are ignored until the next
                // ShowEffect arms the panel again.
                canClose = false;
                SoundManager.Instance.PlaySound(Sounds.GotGift);

                panel.SetActive(false);

                closeCollback.Invoke();
            }
        }
    }
}
