/*
 * Downloads a JSON config once at startup, merges it into a shared config object, and passes that
 * object to the config and A/B test components on the same GameObject. Start waits for the
 * download. On success, Processjson copies the known "DefaultValues" keys into config and rebuilds
 * its A/B test list, and then the raw text is written to save.txt under the persistent data path.
 * When the download or the parse fails, that cached text can be replayed through the same
 * Processjson instead. Whatever config results, even one holding only defaults, Start then applies
 * it, reports the current test ids and asks to join a test group, in that order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Configuration
{
    /// <summary>
    /// Unity runs Start as a coroutine when the component starts, so the whole load happens once
    /// per component instance. It fetches ConfigHandler and ABTestsManager from the same GameObject
    /// with GetComponent, so both must be attached or the final calls in Start throw.
    /// </summary>
    public class Config : MonoBehaviour
    {
        /// <summary>
        /// Shared state for the whole load. Processjson writes into it key by key, Start swaps in a
        /// fresh instance after a failed parse, and this same object is what ConfigHandler and
        /// ABTestsManager receive at the end.
        /// </summary>
        public parseJSON config = new parseJSON();

        /// <summary>
        /// Log target that every path appends to, including each Processjson run through
        /// DebugValues, so it must be assigned in the Inspector. Its text only grows, by one value
        /// dump per parse.
        /// </summary>
        [SerializeField] private Text debugText;

        /// <summary>
        /// The yield suspends the coroutine until the request finishes, with or without an error.
        /// Nothing below runs before that, so config holds its initial values until the download
        /// has ended.
        /// </summary>
        IEnumerator Start()
        {
            string url = "https://config.example/ad/ios/app/battle_royale_tycoon/brt_android.json";

            WWW www = new WWW(url);
            yield return www;
            // A null error is the only success test. A reply with any body text gets parsed, and
            // cached when it parses.
            if (www.error == null)
            {
                debugText.text += "\nconfig loaded from server:  " + url + " \n";
                // Parsing comes before saving, so a text that fails to parse never replaces the
                // last good cache. Such a download counts as failed: the defaults are restored and
                // the cache is read as below, and the config is still applied.
                try
                {
                    Processjson(www.text);
                    SaveConfigToFile(www.text);
                }
                catch (System.Exception e)
                {
                    // Only the message is logged. A malformed text, a missing section and an
                    // unparsable number all end up in this same branch.
                    Debug.Log("ERROR: " + e.Message);
                    // Processjson writes into config as it reads, so a parse that throws midway
                    // leaves some keys already set. A fresh instance drops those partial values
                    // before the cache, if any, is replayed.
                    config = new parseJSON();
                    // The cache is consulted only when the "ABTEST" preference key exists, and
                    // nothing in this class sets that key. Without the key, or without save.txt,
                    // the new instance's own initial values are what gets applied.
                    if (PlayerPrefs.HasKey("ABTEST"))
                    {
                        LoadConfigFromFile();
                    }
                }
            }
            else
            {
                // On this path config has not been touched yet, so no reset is needed before the
                // same cache fallback as above.
                Debug.Log("ERROR: " + www.error);

                if (PlayerPrefs.HasKey("ABTEST"))
                {
                    LoadConfigFromFile();
                }
            }
            www.Dispose();

            // The three calls below are reached on the success and fallback paths alike, so the
            // handlers get a config object even when neither server nor cache supplied values.
            // Both A/B calls read config.aBTests, which must therefore be a list and not null.
            GetComponent<ConfigHandler>().ApplyConfig(config);
            CheckIfABTestsTurnedOff();
            // Receives the same config object, after CheckIfABTestsTurnedOff has reported the ids
            // of the tests it now holds.
            GetComponent<ABTestsManager>().TryJoinToTestGroup(config);
        }

        /// <summary>
        /// Collects the ids of the current A/B tests in list order, keeping duplicates, and hands
        /// them to ABTestsManager. An empty test list still makes the call, with an empty id list.
        /// </summary>
        private void CheckIfABTestsTurnedOff()
        {
            var _aBTestsNames = new List<string>();
            for (int i = 0; i < config.aBTests.Count; i++)
            {
                _aBTestsNames.Add(config.aBTests[i].id);
            }

            GetComponent<ABTestsManager>().CheckIfABTestTurnedOff(_aBTestsNames);
        }

        /// <summary>
        /// Parses a JSON text and merges it into config rather than replacing it. Defaults are set
        /// key by key, and the test list is rebuilt only when the text has tests.
        /// JsonMapper.ToObject throws on malformed text, and indexing a missing "DefaultValues",
        /// "ABTests", "id", "CohortWeight" or "values" throws too. Start relies on these exceptions
        /// to treat the text as failed. The download path and the cache replay share this method,
        /// so the same text always yields the same merge.
        /// </summary>
        private void Processjson(string jsonString)
        {
            JsonData data = JsonMapper.ToObject(jsonString);


            // Each guard looks up the key in "DefaultValues"; a key missing there keeps its
            // current value.
            if (data["DefaultValues"].Keys.Contains("interstitials_level_up"))
            {
                // Values are stored as text through JsonData.ToString. A JSON string gives its
                // contents, while a number or bool gives its .NET string form, so 3 becomes "3"
                // and true becomes "True".
                config.SetParamether("interstitials_level_up", data["DefaultValues"]["interstitials_level_up"].ToString());
            }
            if (data["DefaultValues"].Keys.Contains("interstitials_upgrade"))
            {
                config.SetParamether("interstitials_upgrade", data["DefaultValues"]["interstitials_upgrade"].ToString());
            }

            if (data["DefaultValues"].Keys.Contains("banner_enabled"))
            {
                config.SetParamether("banner_enabled", data["DefaultValues"]["banner_enabled"].ToString());
            }


            if (data["DefaultValues"].Keys.Contains("interstitials_frequency"))
            {
                config.SetParamether("interstitials_frequency", data["DefaultValues"]["interstitials_frequency"].ToString());
            }


            if (data["DefaultValues"].Keys.Contains("interstitials_first_time_delay"))
            {
                config.SetParamether("interstitials_first_time_delay", data["DefaultValues"]["interstitials_first_time_delay"].ToString());
            }


            if (data["DefaultValues"].Keys.Contains("interstitials_first_level_up"))
            {
                config.SetParamether("interstitials_first_level_up", data["DefaultValues"]["interstitials_first_level_up"].ToString());
            }


            if (data["DefaultValues"].Keys.Contains("bonus_frequency_pinata_first"))
            {
                config.SetParamether("bonus_frequency_pinata_first", data["DefaultValues"]["bonus_frequency_pinata_first"].ToString());
            }

            if (data["DefaultValues"].Keys.Contains("bonus_frequency_pinata_second"))
            {
                config.SetParamether("bonus_frequency_pinata_second", data["DefaultValues"]["bonus_frequency_pinata_second"].ToString());
            }

            if (data["DefaultValues"].Keys.Contains("bonus_frequency_pinata_third"))
            {
                config.SetParamether("bonus_frequency_pinata_third", data["DefaultValues"]["bonus_frequency_pinata_third"].ToString());
            }

            if (data["DefaultValues"].Keys.Contains("weapons_delivery_weapons_count"))
            {
                config.SetParamether("weapons_delivery_weapons_count", data["DefaultValues"]["weapons_delivery_weapons_count"].ToString());
            }

            if (data["DefaultValues"].Keys.Contains("instant_bonus_magnet"))
            {
                config.SetParamether("instant_bonus_magnet", data["DefaultValues"]["instant_bonus_magnet"].ToString());
            }

            if (data["DefaultValues"].Keys.Contains("instant_bonus_fast_spawn"))
            {
                config.SetParamether("instant_bonus_fast_spawn", data["DefaultValues"]["instant_bonus_fast_spawn"].ToString());
            }

            if (data["DefaultValues"].Keys.Contains("instant_bonus_coins"))
            {
                config.SetParamether("instant_bonus_coins", data["DefaultValues"]["instant_bonus_coins"].ToString());
            }

            // This key is read only at the defaults level; the per-test block below has no copy of
            // it, so a test's values never carry it.
            if (data["DefaultValues"].Keys.Contains("x2timeboost_bonus"))
            {
                config.SetParamether("x2timeboost_bonus", data["DefaultValues"]["x2timeboost_bonus"].ToString());
            }

            if (data["DefaultValues"].Keys.Contains("level_up"))
            {
                config.SetParamether("level_up", data["DefaultValues"]["level_up"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("ab_test_new_users"))
            {
                config.SetParamether("ab_test_new_users", data["DefaultValues"]["ab_test_new_users"].ToString());
            }
            
            // Keys.Contains compares exactly, so these two mixed-case keys must be spelled the
            // same way in the JSON; "boosterboxtimemin" would be ignored.
            if (data["DefaultValues"].Keys.Contains("BoosterBoxTimeMin"))
            {
                config.SetParamether("BoosterBoxTimeMin", data["DefaultValues"]["BoosterBoxTimeMin"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("BoosterBoxTimeMax"))
            {
                config.SetParamether("BoosterBoxTimeMax", data["DefaultValues"]["BoosterBoxTimeMax"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("not_enough_money_upgrade_for_rv"))
            {
                config.SetParamether("not_enough_money_upgrade_for_rv", data["DefaultValues"]["not_enough_money_upgrade_for_rv"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("not_enough_money_upgrade_for_rv_frequency"))
            {
                config.SetParamether("not_enough_money_upgrade_for_rv_frequency", data["DefaultValues"]["not_enough_money_upgrade_for_rv_frequency"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("x2_boost_length"))
            {
                config.SetParamether("x2_boost_length", data["DefaultValues"]["x2_boost_length"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("fast_forward_tickets_cost"))
            {
                config.SetParamether("fast_forward_tickets_cost", data["DefaultValues"]["fast_forward_tickets_cost"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("weapon_box_tickets_cost"))
            {
                config.SetParamether("weapon_box_tickets_cost", data["DefaultValues"]["weapon_box_tickets_cost"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("magnet_tickets_cost"))
            {
                config.SetParamether("magnet_tickets_cost", data["DefaultValues"]["magnet_tickets_cost"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("faster_weapon_drop_tickets_cost"))
            {
                config.SetParamether("faster_weapon_drop_tickets_cost", data["DefaultValues"]["faster_weapon_drop_tickets_cost"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("pinata_more_visible_rv_button"))
            {
                config.SetParamether("pinata_more_visible_rv_button", data["DefaultValues"]["pinata_more_visible_rv_button"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("extend_bonus_for_rv"))
            {
                config.SetParamether("extend_bonus_for_rv", data["DefaultValues"]["extend_bonus_for_rv"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("extend_bonus_frequency"))
            {
                config.SetParamether("extend_bonus_frequency", data["DefaultValues"]["extend_bonus_frequency"].ToString());
            }
            
            if (data["DefaultValues"].Keys.Contains("extend_bonus_seconds_left_to_display_offer"))
            {
                config.SetParamether("extend_bonus_seconds_left_to_display_offer", data["DefaultValues"]["extend_bonus_seconds_left_to_display_offer"].ToString());
            }
            
            // An empty "ABTests" array leaves config.aBTests as it already was. A non-empty one
            // replaces the whole list, so tests from an earlier parse are not kept alongside the
            // new ones.
            if (data["ABTests"].Count > 0)
            {
                config.aBTests = new List<ABTest>();
                for (int i = 0; i < data["ABTests"].Count; i++)
                {
                    var _aBTest = new ABTest();
                    // Tests are appended in the order the array lists them. The id is taken as
                    // text with no check for repeats.
                    _aBTest.id = data["ABTests"][i]["id"].ToString();

                    //save CohortWeight
                    string cohortWeight = data["ABTests"][i]["CohortWeight"].ToString();
                    //for EU countries
                    if (cohortWeight.Contains(","))
                    {
                        // A comma is turned into a point and parsed with the invariant culture, so
                        // "0,25" gives 0.25. A JSON number can land here too, because its ToString
                        // follows the current culture: a weight of 0.25 reads as "0,25" on a
                        // comma-decimal device.
                        _aBTest.CohortWeight = float.Parse(cohortWeight.Replace(',', '.'), CultureInfo.InvariantCulture.NumberFormat);
                    }
                    //for another countries
                    else if (cohortWeight.Contains("."))
                    {
                        // A point is parsed with the invariant culture, so "0.25" gives 0.25
                        // whatever the device's culture.
                        _aBTest.CohortWeight = float.Parse(cohortWeight, CultureInfo.InvariantCulture);
                    }
                    //just try to parse value
                    else
                    {
                        // Text with no separator, such as "1" or "0", parses as a whole number
                        // under the current culture. Text that is not a number throws
                        // FormatException, which fails the whole parse in Start.
                        _aBTest.CohortWeight = float.Parse(cohortWeight);
                    }

                    //save values
                    var values = new Dictionary<string, string>();
                    // As in the defaults block, these checks look at the real key set of this
                    // test's "values" object. Each key is checked once, so Add cannot hit a
                    // duplicate. Keys not listed here are dropped, and "ab_test_new_users" is not
                    // copied per test.
                    if (data["ABTests"][i]["values"].Keys.Contains("interstitials_level_up"))
                    {
                        values.Add("interstitials_level_up", data["ABTests"][i]["values"]["interstitials_level_up"].ToString());
                    }

                    if (data["ABTests"][i]["values"].Keys.Contains("interstitials_upgrade"))
                    {
                        values.Add("interstitials_upgrade", data["ABTests"][i]["values"]["interstitials_upgrade"].ToString());
                    }
                    if (data["ABTests"][i]["values"].Keys.Contains("banner_enabled"))
                    {
                        values.Add("banner_enabled", data["ABTests"][i]["values"]["banner_enabled"].ToString());
                    }


                    if (data["ABTests"][i]["values"].Keys.Contains("interstitials_frequency"))
                    {
                        values.Add("interstitials_frequency", data["ABTests"][i]["values"]["interstitials_frequency"].ToString());
                    }


                    if (data["ABTests"][i]["values"].Keys.Contains("interstitials_first_time_delay"))
                    {
                        values.Add("interstitials_first_time_delay", data["ABTests"][i]["values"]["interstitials_first_time_delay"].ToString());
                    }


                    if (data["ABTests"][i]["values"].Keys.Contains("interstitials_first_level_up"))
                    {
                        values.Add("interstitials_first_level_up", data["ABTests"][i]["values"]["interstitials_first_level_up"].ToString());
                    }


                    if (data["ABTests"][i]["values"].Keys.Contains("bonus_frequency_pinata_first"))
                    {
                        values.Add("bonus_frequency_pinata_first", data["ABTests"][i]["values"]["bonus_frequency_pinata_first"].ToString());
                    }

                    if (data["ABTests"][i]["values"].Keys.Contains("bonus_frequency_pinata_second"))
                    {
                        values.Add("bonus_frequency_pinata_second", data["ABTests"][i]["values"]["bonus_frequency_pinata_second"].ToString());
                    }

                    if (data["ABTests"][i]["values"].Keys.Contains("bonus_frequency_pinata_third"))
                    {
                        values.Add("bonus_frequency_pinata_third", data["ABTests"][i]["values"]["bonus_frequency_pinata_third"].ToString());
                    }

                    if (data["ABTests"][i]["values"].Keys.Contains("weapons_delivery_weapons_count"))
                    {
                        values.Add("weapons_delivery_weapons_count", data["ABTests"][i]["values"]["weapons_delivery_weapons_count"].ToString());
                    }

                    if (data["ABTests"][i]["values"].Keys.Contains("instant_bonus_magnet"))
                    {
                        values.Add("instant_bonus_magnet", data["ABTests"][i]["values"]["instant_bonus_magnet"].ToString());
                    }

                    if (data["ABTests"][i]["values"].Keys.Contains("instant_bonus_fast_spawn"))
                    {
                        values.Add("instant_bonus_fast_spawn", data["ABTests"][i]["values"]["instant_bonus_fast_spawn"].ToString());
                    }

                    if (data["ABTests"][i]["values"].Keys.Contains("instant_bonus_coins"))
                    {
                        values.Add("instant_bonus_coins", data["ABTests"][i]["values"]["instant_bonus_coins"].ToString());
                    }

                    if (data["ABTests"][i]["values"].Keys.Contains("level_up"))
                    {
                        values.Add("level_up", data["ABTests"][i]["values"]["level_up"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("BoosterBoxTimeMin"))
                    {
                        values.Add("BoosterBoxTimeMin", data["ABTests"][i]["values"]["BoosterBoxTimeMin"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("BoosterBoxTimeMax"))
                    {
                        values.Add("BoosterBoxTimeMax", data["ABTests"][i]["values"]["BoosterBoxTimeMax"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("not_enough_money_upgrade_for_rv"))
                    {
                        values.Add("not_enough_money_upgrade_for_rv", data["ABTests"][i]["values"]["not_enough_money_upgrade_for_rv"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("not_enough_money_upgrade_for_rv_frequency"))
                    {
                        values.Add("not_enough_money_upgrade_for_rv_frequency", data["ABTests"][i]["values"]["not_enough_money_upgrade_for_rv_frequency"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("x2_boost_length"))
                    {
                        values.Add("x2_boost_length", data["ABTests"][i]["values"]["x2_boost_length"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("fast_forward_tickets_cost"))
                    {
                        values.Add("fast_forward_tickets_cost", data["ABTests"][i]["values"]["fast_forward_tickets_cost"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("weapon_box_tickets_cost"))
                    {
                        values.Add("weapon_box_tickets_cost", data["ABTests"][i]["values"]["weapon_box_tickets_cost"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("magnet_tickets_cost"))
                    {
                        values.Add("magnet_tickets_cost", data["ABTests"][i]["values"]["magnet_tickets_cost"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("faster_weapon_drop_tickets_cost"))
                    {
                        values.Add("faster_weapon_drop_tickets_cost", data["ABTests"][i]["values"]["faster_weapon_drop_tickets_cost"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("pinata_more_visible_rv_button"))
                    {
                        values.Add("pinata_more_visible_rv_button", data["ABTests"][i]["values"]["pinata_more_visible_rv_button"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("extend_bonus_for_rv"))
                    {
                        values.Add("extend_bonus_for_rv", data["ABTests"][i]["values"]["extend_bonus_for_rv"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("extend_bonus_frequency"))
                    {
                        values.Add("extend_bonus_frequency", data["ABTests"][i]["values"]["extend_bonus_frequency"].ToString());
                    }
                    
                    if (data["ABTests"][i]["values"].Keys.Contains("extend_bonus_seconds_left_to_display_offer"))
                    {
                        values.Add("extend_bonus_seconds_left_to_display_offer", data["ABTests"][i]["values"]["extend_bonus_seconds_left_to_display_offer"].ToString());
                    }
                    
                    // Each test gets its own dictionary holding only the keys its "values" object
                    // listed. A test whose "values" has none of them still gets an empty
                    // dictionary.
                    _aBTest.Paramethers = values;

                    config.aBTests.Add(_aBTest);

                }
            }


            // Runs after both blocks, so the log shows the merged defaults and the rebuilt test
            // list. A cache replay also comes through here, so a fallback load is logged the same
            // way.
            DebugValues();
        }

        /// <summary>
        /// Appends a snapshot of the default keys, each read back through config.GetValue, followed
        /// by one line per test with its id and weight. It reads the stored config rather than the
        /// JSON, so keys missing from this text still show whatever config already held.
        /// </summary>
        private void DebugValues()
        {
            debugText.text += "\ninterstitials_level_up " + config.GetValue("interstitials_level_up")
                              + "\n interstitials_upgrade " + config.GetValue("interstitials_upgrade")
                              + "\n banner_enabled " + config.GetValue("banner_enabled")
                              + "\n interstitials_frequency " + config.GetValue("interstitials_frequency")
                              + "\n interstitials_first_time_delay " + config.GetValue("interstitials_first_time_delay")
                              + "\n interstitials_first_level_up " + config.GetValue("interstitials_first_level_up")
                              + "\n bonus_frequency_pinata_first " + config.GetValue("bonus_frequency_pinata_first")
                              + "\n bonus_frequency_pinata_second " + config.GetValue("bonus_frequency_pinata_second")
                              + "\n bonus_frequency_pinata_third " + config.GetValue("bonus_frequency_pinata_third")
                              + "\n weapons_delivery_weapons_count " + config.GetValue("weapons_delivery_weapons_count")
                              + "\n BoosterBoxTimeMin " + config.GetValue("BoosterBoxTimeMin")
                              + "\n BoosterBoxTimeMax " + config.GetValue("BoosterBoxTimeMax")                                     
                              + "\n instant_bonus_magnet " + config.GetValue("instant_bonus_magnet")
                              + "\n instant_bonus_fast_spawn " + config.GetValue("instant_bonus_fast_spawn")
                              + "\n instant_bonus_coins " + config.GetValue("instant_bonus_coins")
                              + "\nx2timeboost_bonus " + config.GetValue("x2timeboost_bonus")
                              + "\n level_up " + config.GetValue("level_up")
                              + "\nnot_enough_money_upgrade_for_rv"+ config.GetValue("not_enough_money_upgrade_for_rv")
                              + "\nnot_enough_money_upgrade_for_rv_frequency"+ config.GetValue("not_enough_money_upgrade_for_rv_frequency")
                              + "\nx2_boost_length"+ config.GetValue("x2_boost_length")
                              + "\nfast_forward_tickets_cost"+ config.GetValue("fast_forward_tickets_cost")
                              + "\nweapon_box_tickets_cost"+ config.GetValue("weapon_box_tickets_cost")
                              + "\nmagnet_tickets_cost"+ config.GetValue("magnet_tickets_cost")
                              + "\nfaster_weapon_drop_tickets_cost"+ config.GetValue("faster_weapon_drop_tickets_cost")
                              + "\npinata_more_visible_rv_button"+ config.GetValue("pinata_more_visible_rv_button")
                              + "\nextend_bonus_for_rv"+ config.GetValue("extend_bonus_for_rv")
                              + "\nextend_bonus_frequency"+ config.GetValue("extend_bonus_frequency")
                              + "\nextend_bonus_seconds_left_to_display_offer"+ config.GetValue("extend_bonus_seconds_left_to_display_offer")
                              + "\n ab_test_new_users " + config.GetValue("ab_test_new_users")
                              + "\n";

            // Only each test's id and CohortWeight are logged; its Paramethers dictionary is not.
            debugText.text += "\n \nAB Tests:";
            for (int i = 0; i < config.aBTests.Count; i++)
            {
                debugText.text += "\n id " + config.aBTests[i].id
                                  + " CohortWeight " + config.aBTests[i].CohortWeight;
            }

            debugText.text += "\n";
        }

        /// <summary>
        /// Writes the raw downloaded text, not the parsed values, to save.txt in the persistent
        /// data path, replacing any earlier file. Replaying it later reruns Processjson on exactly
        /// what the server sent. Start calls this only after Processjson has returned, so the file
        /// only receives text that parsed at least once.
        /// </summary>
        void SaveConfigToFile(string saveStr)
        {
            System.IO.File.WriteAllText(Application.persistentDataPath + "/" + "save.txt", saveStr);
            debugText.text += "\nconfig saved to file";
        }

        /// <summary>
        /// Replays the cached text through Processjson into the current config. A missing file is
        /// skipped without a log line, and config keeps what it had. The parse here has no try of
        /// its own, so an exception propagates to the caller.
        /// </summary>
        void LoadConfigFromFile()
        {
            if (System.IO.File.Exists(Application.persistentDataPath + "/" + "save.txt"))
            {
                string jsonString = System.IO.File.ReadAllText(Application.persistentDataPath + "/" + "save.txt");
                Processjson(jsonString);
                // Appended after Processjson, so in the log this line comes after the value dump
                // that the parse wrote.
                debugText.text += "\nconfig loaded from file";
            }

        }


    }
}
