using UnityEngine;

namespace Upgrades.For_Gems
{
    /// <summary>
    /// The time between storms (piñata and gem rain): the first, second and later intervals of a
    /// session come from the config, and each level makes storms 10% more frequent.
    /// </summary>
    public class MoreStorms : UpgradeBase
    {
        public int frequencyPinataFirst = 180;
        public int frequencyPinataSecond = 240;
        public int frequencyPinataThird = 300;

        [SerializeField] private float moreStormsPerLevel = 0.1f;
        [SerializeField] private Pinata.Timer pinataTimer;
        [SerializeField] private GemsRain.GemsRain gemsRain;

        private int stormsEnded;

        public float GetTimeBetweenStorms()
        {
            int frequency = frequencyPinataThird;
            if (stormsEnded == 0)
            {
                frequency = frequencyPinataFirst;
            }
            else if (stormsEnded == 1)
            {
                frequency = frequencyPinataSecond;
            }

            return frequency / (1f + CurrentLevel * moreStormsPerLevel);
        }

        public void OnStormEnded()
        {
            stormsEnded++;
            ApplyEffect();
        }

        protected override void ApplyEffect()
        {
            // The timers read the interval only in their own SetTimer.
            pinataTimer.Invoke("SetTimer", 0f);
            gemsRain.Invoke("SetTimer", 0f);
        }
    }
}
