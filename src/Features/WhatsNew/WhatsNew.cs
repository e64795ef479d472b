/*
 * Decides, two seconds after start, whether to show the what's-new buttons. It compares the
 * version text shown in the UI with the last version saved in PlayerPrefs. A player with under 100
 * coins, no gold and no stars has the current version recorded silently, so the buttons stay
 * hidden for them. OnClick_OpenPanel hides the scene button, records the version and sets a flag
 * that keeps the settings button visible on later runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Features.WhatsNew
{
    public class WhatsNew : MonoBehaviour
    {
        [SerializeField]
        private GameObject buttonOnScene;
        [SerializeField]
        private GameObject buttonInSettings;
        [SerializeField]
        private Text versionText;
 
        private void Start()
        {
            Invoke("Init", 2f);
        }

        private void Init()
        {
            if (GameManager.Instance.TotalCoins < 100 && GameManager.Instance.TotalGold == 0 && GameManager.Instance.TotalStars == 0)
            {
                PlayerPrefs.SetString("WhatsNewLastVersion", versionText.text);
                return;
            }

            if (PlayerPrefs.GetString("WhatsNewLastVersion") != versionText.text)
            {
                buttonOnScene.SetActive(true);
                buttonInSettings.SetActive(true);
            }

            // Once the panel has been opened, this flag shows the settings button even when the
            // versions match.
            if (PlayerPrefs.GetInt("AllowDisplayWhatsNewInSettings") == 1)
            {
                buttonInSettings.SetActive(true);
            }
        }

        public void OnClick_OpenPanel()
        {
            buttonOnScene.SetActive(false);
            PlayerPrefs.SetInt("AllowDisplayWhatsNewInSettings", 1);
            PlayerPrefs.SetString("WhatsNewLastVersion", versionText.text);
        }

        public GameObject GetButtonOnScene()
        {
            return buttonOnScene;
        }
    }
}
