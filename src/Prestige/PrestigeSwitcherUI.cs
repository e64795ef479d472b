/*
 * Switches the prestige screen between its guns, stars and coming-soon tabs. For the tab index
 * sent by a button, it gives the chosen tab's icon its active sprite and the other two their
 * inactive sprites, shows only the matching view and plays a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Prestige
{
    public class PrestigeSwitcherUI : MonoBehaviour
    {
        [SerializeField]
        private Sprite gunsActiveSpr;
        [SerializeField]
        private Sprite gunsUnactiveSpr;
        [SerializeField]
        private Sprite starActiveSpr;
        [SerializeField]
        private Sprite starUnactiveSpr;
        [SerializeField]
        private Sprite comingSoonActiveSpr;
        [SerializeField]
        private Sprite comingSoonUnactiveSpr;
        [SerializeField]
        private Image gunsImg;
        [SerializeField]
        private Image starsImg;
        [SerializeField]
        private Image comingSoonImg;
        [SerializeField]
        private GameObject gunsView;
        [SerializeField]
        private GameObject starsView;
        [SerializeField]
        private GameObject comingSoonView;

        /// <summary>
        /// The values 0, 1 and 2 are compared with the tab index to pick the view, while the icons
        /// compare with literal 0, 1 and 2. Reordering this enum would make icons and views
        /// disagree.
        /// </summary>
        enum UpgradeSwithState
        {
            Coins, Gems, ComingSoon
        }

        private UpgradeSwithState state;

        /// <summary>
        /// tab is the index sent by the button: 0 guns, 1 stars, 2 coming soon, in the same order
        /// as UpgradeSwithState. Any other value hides every view and shows every icon as inactive.
        /// </summary>
        public void OnClick_Switch(int tab)
        {
            gunsImg.sprite = tab == 0 ? gunsActiveSpr : gunsUnactiveSpr;
            starsImg.sprite = tab == 1 ? starActiveSpr : starUnactiveSpr;
            comingSoonImg.sprite = tab == 2 ? comingSoonActiveSpr : comingSoonUnactiveSpr;
            gunsView.SetActive(tab == (int)UpgradeSwithState.Coins);
            starsView.SetActive(tab == (int)UpgradeSwithState.Gems);
            comingSoonView.SetActive(tab == (int)UpgradeSwithState.ComingSoon);
            // The sound plays even for an out-of-range tab.
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        }
    }
}
