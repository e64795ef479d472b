/*
 * Holds the configuration as string keys and string values, filled with fixed defaults in the
 * constructor, and the list of AB-test cohorts. SetParamether only overwrites keys the defaults
 * already contain, so it ignores unknown keys, while GetValue throws KeyNotFoundException for a
 * missing key. Callers convert the strings themselves, as ABTestsManager does with
 * Convert.ToInt32.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Configuration
{
	public class parseJSON
	{
		public Dictionary<string, string> Paramethers;
		/// <summary>
		/// Starts empty, so TryJoinToTestGroup draws no cohort until entries are added.
		/// </summary>
		public List<ABTest> aBTests = new List<ABTest>();

		public parseJSON()
		{
			// These keys are the only ones SetParamether will accept.
			Dictionary<string, string> test = new Dictionary<string, string>();
			test.Add("interstitials_level_up", "true");
			test.Add("interstitials_upgrade", "true");
			test.Add("banner_enabled", "true");
			test.Add("interstitials_frequency", "300");
			test.Add("interstitials_first_time_delay", "120");
			test.Add("interstitials_first_level_up", "3");
			test.Add("bonus_frequency_pinata_first", "180");
			test.Add("bonus_frequency_pinata_second", "240");
			test.Add("bonus_frequency_pinata_third", "300");
			test.Add("weapons_delivery_weapons_count", "18");
			test.Add("instant_bonus_magnet", "true");
			test.Add("instant_bonus_fast_spawn", "true");
			test.Add("instant_bonus_coins", "true");
			test.Add("x2timeboost_bonus", "false");
			test.Add("level_up", "true");
			test.Add("BoosterBoxTimeMin", "100");
			test.Add("BoosterBoxTimeMax", "120");
			test.Add("not_enough_money_upgrade_for_rv", "false");
			test.Add("not_enough_money_upgrade_for_rv_frequency", "60");
			test.Add("x2_boost_length", "120");
			test.Add("fast_forward_tickets_cost", "5");
			test.Add("weapon_box_tickets_cost", "1");
			test.Add("magnet_tickets_cost", "1");
			test.Add("faster_weapon_drop_tickets_cost", "1");	
			test.Add("pinata_more_visible_rv_button", "true");
			test.Add("extend_bonus_for_rv", "true");
			test.Add("extend_bonus_frequency", "60");
			test.Add("extend_bonus_seconds_left_to_display_offer", "30");
			// At 100 the join threshold in ABTestsManager is 0, so nearly every new user joins a
			// test group.
			test.Add("ab_test_new_users", "100");
			Paramethers = test;
		}

		public void SetParamether(string paramether, string val)
		{
			if(Paramethers.ContainsKey(paramether))
				Paramethers[paramether] = val;
		}

		public string GetValue(string paramether)
		{
			return Paramethers[paramether];
		}

	}
}
