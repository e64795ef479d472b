/*
 * Pushes remote configuration values into ad, bonus, level and upgrade components, and appends
 * most of them to an on-screen debug text. ApplyConfig reads a whole parsed config in one call,
 * while ApplyParametherFromABTest sets a single named parameter. A test parameter applied after
 * ApplyConfig therefore overrides the config value for that setting. Both methods write straight
 * into fields of the serialized references and of singletons such as AdsManager, WeaponBoxManager
 * and LevelsManager. Boolean values are lower-cased and compared with "true" or "false", and whole
 * numbers go through Convert.ToInt32.
 */
using System;
using GameEvents;
using Tickets;
using UnityEngine;
using Upgrades;
using Upgrades.For_Gems;
using EventType = GameEvents.EventType;

namespace Configuration
{
    public class ConfigHandler : MonoBehaviour
    {
        /// <summary>
        /// Scene references that receive the values. Both methods dereference them directly, so
        /// each one must be assigned in the Inspector.
        /// </summary>
        [SerializeField] private InterstitialsManager interstitialsManager;
        [SerializeField] private MoreStorms moreStorms;
        [SerializeField] private BoxesSpawner boxesSpawner;
        [SerializeField] private DoubleCoinsProduction doubleCoinsProduction;
        [SerializeField] private FastForwardTime fastForwardTime;
        [SerializeField] private DropWeaponBox dropWeaponsBox;
        [SerializeField] private MagnetMerge magnetMerge;
        [SerializeField] private FasterWeaponDrop fasterWeaponDrop;
        [SerializeField] private Pinata.Pinata pinata;
        [SerializeField] private UpgradeForVideoIfNotEnoughCoins upgradeForVideoIfNotEnoughCoins;
        [SerializeField] private ExtendBonusForVideo extendBonusForVideo;

        /// <summary>
        /// Keys up to level_up are read unconditionally; keys after it are applied only when
        /// GetValue returns non-null. A non-numeric string in any integer setting makes
        /// Convert.ToInt32 throw a FormatException, which ends the method and leaves every later
        /// setting unapplied.
        /// </summary>
        public void ApplyConfig(parseJSON config)
        {
            // The comparison ignores case: "TRUE" and "True" give true, while "1" or "yes" give
            // false. The log shows the parsed bool, so "TRUE" is logged as "True".
            interstitialsManager.interstitials_level_up = (config.GetValue("interstitials_level_up").ToLower() == "true");
            debugText.text += "\ninterstitials_level_up: " + interstitialsManager.interstitials_level_up;
            
            interstitialsManager.interstitials_upgrade = (config.GetValue("interstitials_upgrade").ToLower() == "true");
            debugText.text += "\ninterstitials_upgrade: " + interstitialsManager.interstitials_upgrade;
        
            // The same banner value is stored on AdsManager before being passed to
            // OnLoadedBannerSettingsFromConfig, so that handler already sees BannerEnabledInConfig
            // set.
            AdsManager.Instance.BannerEnabledInConfig = (config.GetValue("banner_enabled").ToLower() == "true");
            debugText.text += "\nbanner_enabled: " + AdsManager.Instance.BannerEnabledInConfig;
        
            AdsManager.Instance.OnLoadedBannerSettingsFromConfig(config.GetValue("banner_enabled").ToLower() == "true");
            
            // Convert.ToInt32 accepts whole numbers such as "30" and throws on "30.5" or "abc".
            interstitialsManager.duration = Convert.ToInt32(config.GetValue("interstitials_frequency"));
            debugText.text += "\ninterstitials_frequency: " + interstitialsManager.duration;
            
            interstitialsManager.firstTimeDelay = Convert.ToInt32(config.GetValue("interstitials_first_time_delay"));
            debugText.text += "\ninterstitials_first_time_delay: " + interstitialsManager.firstTimeDelay;
            
            interstitialsManager.firstTimeLevelUp = Convert.ToInt32(config.GetValue("interstitials_first_level_up"));
            debugText.text += "\ninterstitials_first_level_up: " + interstitialsManager.firstTimeLevelUp;
            
            // ResetTimer runs only after duration, firstTimeDelay and firstTimeLevelUp are
            // assigned, so anything it reads from them is the new config value. Moving it above
            // those lines would run it with the previous values.
            interstitialsManager.ResetTimer();
            
            GameEvents.WeaponBox.WeaponBoxManager.Instance.weaponsToSpawn = Convert.ToInt32(config.GetValue("weapons_delivery_weapons_count"));
            debugText.text += "\nweapons_delivery_weapons_count: " + GameEvents.WeaponBox.WeaponBoxManager.Instance.weaponsToSpawn;

            // The three pinata frequencies are set independently; each key is required at this
            // point.
            moreStorms.frequencyPinataFirst = Convert.ToInt32(config.GetValue("bonus_frequency_pinata_first"));
            debugText.text += "\nbonus_frequency_pinata_first: " + moreStorms.frequencyPinataFirst;
            
            moreStorms.frequencyPinataSecond = Convert.ToInt32(config.GetValue("bonus_frequency_pinata_second"));
            debugText.text += "\nbonus_frequency_pinata_second: " + moreStorms.frequencyPinataSecond;
            
            moreStorms.frequencyPinataThird = Convert.ToInt32(config.GetValue("bonus_frequency_pinata_third"));
            debugText.text += "\nbonus_frequency_pinata_third: " + moreStorms.frequencyPinataThird;

            // Minimum and maximum box times come from two separate keys and are assigned as given.
            boxesSpawner.SpawnBoxMinSec = Convert.ToInt32(config.GetValue("BoosterBoxTimeMin"));
            debugText.text += "\nBoosterBoxTimeMin: " + boxesSpawner.SpawnBoxMinSec;
            
            boxesSpawner.SpawnBoxMaxSec = Convert.ToInt32(config.GetValue("BoosterBoxTimeMax"));
            debugText.text += "\nBoosterBoxTimeMax: " + boxesSpawner.SpawnBoxMaxSec;

            // Each instant bonus key has three outcomes. "false" removes the box type from the
            // spawner. "true" adds it only when Contains reports it missing, so it is never added
            // twice. Any other value leaves the spawner unchanged.
            if (config.GetValue("instant_bonus_fast_spawn").ToLower() == "false")
            {
                boxesSpawner.RemoveBox(EventType.WeaponBox);
            }
            else if(config.GetValue("instant_bonus_fast_spawn").ToLower() == "true" && 
                   !boxesSpawner.Contains(EventType.WeaponBox))
            {
                boxesSpawner.AddBox(EventType.WeaponBox);
            }
            // Unlike the bool settings above, this logs the raw config string rather than a parsed
            // value.
            debugText.text += "\ninstant_bonus_fast_spawn: " + config.GetValue("instant_bonus_fast_spawn");
            
            if (config.GetValue("instant_bonus_coins").ToLower() == "false")
            {
                boxesSpawner.RemoveBox(EventType.CoinsBox);
            }
            else if(config.GetValue("instant_bonus_coins").ToLower() == "true" && 
                   !boxesSpawner.Contains(EventType.CoinsBox))
            {
                boxesSpawner.AddBox(EventType.CoinsBox);
            }
            debugText.text += "\ninstant_bonus_coins: " + config.GetValue("instant_bonus_coins");
            
            if (config.GetValue("instant_bonus_magnet").ToLower() == "false")
            {
                boxesSpawner.RemoveBox(EventType.MagnetBox);
            }
            else if(config.GetValue("instant_bonus_magnet").ToLower() == "true" &&
                    !boxesSpawner.Contains(EventType.MagnetBox))
            {
                boxesSpawner.AddBox(EventType.MagnetBox);
            }
            debugText.text += "\ninstant_bonus_magnet: " + config.GetValue("instant_bonus_magnet");
            
            if (config.GetValue("x2timeboost_bonus").ToLower() == "false")
            {
                boxesSpawner.RemoveBox(EventType.SpeedBoostBox);
            }
            else if(config.GetValue("x2timeboost_bonus").ToLower()  == "true" &&
                   !boxesSpawner.Contains(EventType.SpeedBoostBox))
            {
                boxesSpawner.AddBox(EventType.SpeedBoostBox);
            }
            debugText.text += "\nx2timeboost_bonus: " + config.GetValue("x2timeboost_bonus");
            
            // Unlike the box keys, any value other than "true" disables levels here, so "yes" or
            // an empty string turns them off.
            if (config.GetValue("level_up").ToLower() != "true")
            {
                Levels.LevelsManager.Instance.DisableLevels();
            }
            else
            {
                Levels.LevelsManager.Instance.EnableLevels();
            }
            debugText.text += "\nlevel_up: " + config.GetValue("level_up");

            // From here on each key is optional. When GetValue returns null the assignment is
            // skipped, and the component keeps its current value.
            if (config.GetValue("not_enough_money_upgrade_for_rv") != null)
            {
                upgradeForVideoIfNotEnoughCoins.FeatureEnabled =
                    (config.GetValue("not_enough_money_upgrade_for_rv").ToLower() == "true");
            }

            if (config.GetValue("not_enough_money_upgrade_for_rv_frequency") != null)
            {
                upgradeForVideoIfNotEnoughCoins.FrequencySec =
                    Convert.ToInt32(config.GetValue("not_enough_money_upgrade_for_rv_frequency"));
            }

            if (config.GetValue("x2_boost_length") != null)
            {
                doubleCoinsProduction.SetX2BoostLength(Convert.ToInt32(config.GetValue("x2_boost_length")));
            }

            if (config.GetValue("fast_forward_tickets_cost") != null)
            {
                fastForwardTime.TicketsCost = Convert.ToInt32(config.GetValue("fast_forward_tickets_cost"));
            }

            if (config.GetValue("weapon_box_tickets_cost") != null)
            {
                dropWeaponsBox.TicketsCost = Convert.ToInt32(config.GetValue("weapon_box_tickets_cost"));
            }

            if (config.GetValue("magnet_tickets_cost") != null)
            {
                magnetMerge.TicketsCost = Convert.ToInt32(config.GetValue("magnet_tickets_cost"));
            }
            
            if (config.GetValue("faster_weapon_drop_tickets_cost") != null)
            {
                fasterWeaponDrop.TicketsCost = Convert.ToInt32(config.GetValue("faster_weapon_drop_tickets_cost"));
            }

            if (config.GetValue("pinata_more_visible_rv_button") != null)
            {
                // SetRVButtonSize receives true only for "true" in any letter case; every other
                // present value passes false.
                pinata.SetRVButtonSize(config.GetValue("pinata_more_visible_rv_button").ToLower() == "true");
            }

            if (config.GetValue("extend_bonus_for_rv") != null)
            {
                extendBonusForVideo.FeatureEnabled = config.GetValue("extend_bonus_for_rv").ToLower() == "true";
            }
            
            if (config.GetValue("extend_bonus_frequency") != null)
            {
                // Frequency and seconds for the extend offer are plain integers taken as given.
                extendBonusForVideo.FrequencyTimerSec = Convert.ToInt32(config.GetValue("extend_bonus_frequency"));
            }
            
            if (config.GetValue("extend_bonus_seconds_left_to_display_offer") != null)
            {
                extendBonusForVideo.SecondsLeftToDisplayOffer = Convert.ToInt32(config.GetValue("extend_bonus_seconds_left_to_display_offer"));
            }
        }
        
        /// <summary>
        /// Debug text that both methods append to. Every applied value adds a new line, so the text
        /// keeps growing across config loads and test parameters.
        /// </summary>
        [SerializeField] private UnityEngine.UI.Text debugText;

        /// <summary>
        /// Matches paramether against the same key names as ApplyConfig and applies only that one
        /// setting. A name that matches no branch is still logged and changes nothing. The name and
        /// raw value are logged before parsing, so they appear even when Convert.ToInt32 then
        /// throws.
        /// </summary>
        public void ApplyParametherFromABTest(string paramether, string val)
        {
            debugText.text += "\n\nABTests: " + paramether + " " + val;
            
            if (paramether == "interstitials_level_up")
            {
                interstitialsManager.interstitials_level_up = (val.ToLower() == "true");
            }
            else if (paramether == "interstitials_upgrade")
            {
                interstitialsManager.interstitials_upgrade = (val.ToLower() == "true");
            }
            else if (paramether == "banner_enabled")
            {
                // On this path only the flag is set; OnLoadedBannerSettingsFromConfig is not
                // called as it is in ApplyConfig.
                AdsManager.Instance.BannerEnabledInConfig = (val.ToLower() == "true");
            }
            else if (paramether == "interstitials_frequency")
            {
                // This path assigns the interstitial timing without the ResetTimer call that
                // ApplyConfig makes.
                interstitialsManager.duration = Convert.ToInt32(val);
            }
            else if (paramether == "interstitials_first_time_delay")
            {
                interstitialsManager.firstTimeDelay = Convert.ToInt32(val);
            }
            else if (paramether == "interstitials_first_level_up")
            {
                interstitialsManager.firstTimeLevelUp = Convert.ToInt32(val);
            }
            else if (paramether == "weapons_delivery_weapons_count")
            {
                GameEvents.WeaponBox.WeaponBoxManager.Instance.weaponsToSpawn = Convert.ToInt32(val);
            }
            else if (paramether == "bonus_frequency_pinata_first")
            {
                moreStorms.frequencyPinataFirst = Convert.ToInt32(val);
            }
            else if (paramether == "bonus_frequency_pinata_second")
            {
                moreStorms.frequencyPinataSecond = Convert.ToInt32(val);
            }
            else if (paramether == "bonus_frequency_pinata_third")
            {
                moreStorms.frequencyPinataThird = Convert.ToInt32(val);
            }
            else if (paramether == "instant_bonus_fast_spawn")
            {
                // Same three outcomes as in ApplyConfig: "false" removes the box, "true" adds it
                // when missing, and any other value changes nothing.
                if (val.ToLower() == "false")
                {
                    boxesSpawner.RemoveBox(EventType.WeaponBox);
                }
                else if(val.ToLower() == "true" && 
                        !boxesSpawner.Contains(EventType.WeaponBox))
                {
                    boxesSpawner.AddBox(EventType.WeaponBox);
                }
            }
            else if (paramether == "instant_bonus_coins")
            {
                if (val.ToLower() == "false")
                {
                    boxesSpawner.RemoveBox(EventType.CoinsBox);
                }
                else if(val.ToLower() == "true" && 
                        !boxesSpawner.Contains(EventType.CoinsBox))
                {
                    boxesSpawner.AddBox(EventType.CoinsBox);
                }
            }
            else if (paramether == "instant_bonus_magnet")
            {
                if (val.ToLower() == "false")
                {
                    boxesSpawner.RemoveBox(EventType.MagnetBox);
                }
                else if(val.ToLower() == "true" &&
                        !boxesSpawner.Contains(EventType.MagnetBox))
                {
                    boxesSpawner.AddBox(EventType.MagnetBox);
                }
            }
            else if (paramether == "x2timeboost_bonus")
            {
                if (val.ToLower() == "false")
                {
                    boxesSpawner.RemoveBox(EventType.SpeedBoostBox);
                }
                else if(val.ToLower() == "true" &&
                        !boxesSpawner.Contains(EventType.SpeedBoostBox))
                {
                    boxesSpawner.AddBox(EventType.SpeedBoostBox);
                }
            }
            else if (paramether == "level_up")
            {
                // Here level_up has three outcomes: "false" disables levels, "true" enables them,
                // and any other value such as "yes" leaves them as they are. ApplyConfig would
                // disable levels for that same value.
                if (val.ToLower() == "false")
                {
                    Levels.LevelsManager.Instance.DisableLevels();
                }
                else if(val.ToLower() == "true")
                {
                    Levels.LevelsManager.Instance.EnableLevels();
                }
            }

            else if (paramether == "not_enough_money_upgrade_for_rv")
            {
                // Any value other than "true" in any case turns the feature off.
                upgradeForVideoIfNotEnoughCoins.FeatureEnabled =
                    (val.ToLower() == "true");
            }
            else if (paramether == "x2_boost_length")
            {
                doubleCoinsProduction.SetX2BoostLength(Convert.ToInt32(val));
            }
            else if (paramether == "fast_forward_tickets_cost")
            {
                fastForwardTime.TicketsCost = Convert.ToInt32(val);
            }
            else if (paramether == "weapon_box_tickets_cost")
            {
                dropWeaponsBox.TicketsCost = Convert.ToInt32(val);
            }
            else if (paramether == "magnet_tickets_cost")
            {
                magnetMerge.TicketsCost = Convert.ToInt32(val);
            }
            
            else if (paramether == "faster_weapon_drop_tickets_cost")
            {
                fasterWeaponDrop.TicketsCost = Convert.ToInt32(val);
            }
            
            else if (paramether == "pinata_more_visible_rv_button")
            {
                // Same rule as ApplyConfig: only "true" in any case enlarges the button.
                pinata.SetRVButtonSize(val.ToLower() == "true");
            }

            else if (paramether == "not_enough_money_upgrade_for_rv_frequency")
            {
                upgradeForVideoIfNotEnoughCoins.FrequencySec = Convert.ToInt32(val);
            }
            
            else if (paramether == "extend_bonus_for_rv")
            {
                extendBonusForVideo.FeatureEnabled = val.ToLower() == "true";
            }
            
            else if (paramether == "extend_bonus_frequency")
            {
                extendBonusForVideo.FrequencyTimerSec = Convert.ToInt32(val);
            }
            
            else if (paramether == "extend_bonus_seconds_left_to_display_offer")
            {
                extendBonusForVideo.SecondsLeftToDisplayOffer = Convert.ToInt32(val);
            }
        }
    }
}
