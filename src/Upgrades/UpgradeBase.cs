using UnityEngine;

namespace Upgrades
{
    /// <summary>
    /// One upgrade of UpgradesManager.Upgrades; its level is kept in PlayerPrefs. Used as is where
    /// only the level is read (the prestige boost).
    /// </summary>
    public class UpgradeBase : MonoBehaviour
    {
        public string Name;
        public string Description;
        public int CurrentLevel;
        public int MaxLevel = 10;
        public double BasePrice = 100;
        public double PriceMultiplier = 1.5;
        public Currency Currency;
        public UpgradeUIItem UIItem;

        // One key per class: each slot of UpgradesManager.Upgrades holds a different class.
        private string SaveKey
        {
            get { return "UpgradeLevel_" + GetType().FullName; }
        }

        private void Awake()
        {
            CurrentLevel = PlayerPrefs.GetInt(SaveKey);
        }

        private void Start()
        {
            ApplyEffect();
        }

        public void OnUpgradeBought()
        {
            CurrentLevel++;
            PlayerPrefs.SetInt(SaveKey, CurrentLevel);
            ApplyEffect();
        }

        public void ResetUpgrade()
        {
            CurrentLevel = 0;
            PlayerPrefs.SetInt(SaveKey, CurrentLevel);
            ApplyEffect();

            if (UIItem != null)
            {
                UIItem.UpdateUI(this);
            }
        }

        /// <summary>
        /// Pushes the current level to what it affects; called on start, purchase and reset.
        /// </summary>
        protected virtual void ApplyEffect()
        {
        }

        protected bool RollChance(float chancePerLevel)
        {
            return Random.Range(0f, 1f) < CurrentLevel * chancePerLevel;
        }
    }
}
