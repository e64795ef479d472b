/*
 * Puts each new user once into either a reference group or one weighted AB-test cohort, stores
 * that choice in PlayerPrefs and applies the cohort's parameter overrides through ConfigHandler.
 * On later runs TryJoinToTestGroup reapplies the stored cohort's overrides by matching its id.
 * CheckIfABTestTurnedOff moves a user whose stored test is no longer listed back to the base
 * config. Each step appends a trace line to debugText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;
using UnityEngine.UI;

namespace Configuration
{
	/// <summary>
	/// One cohort: CohortWeight is its share out of 100 in cohort selection, and Paramethers holds
	/// the config overrides it applies.
	/// </summary>
	public class ABTest{
		public string id;
		public float CohortWeight;
		public Dictionary<string, string> Paramethers;
	}

	public class ABTestsManager : MonoBehaviour 
	{
		[SerializeField]
		Text debugText, versionText;
		#region TEST
		[Space(100)]
		[Header("TESTS")]
		public int testChance = 100;
		#endregion
		List<ABTest> abTests;
		ConfigHandler configHandler;
		/// <summary>
		/// Index of the chosen or restored cohort; it keeps its earlier value when no cohort range
		/// matches.
		/// </summary>
		int currentCohort;

		#region TEST
		public int testCohortsCount;
		public List<int> testCohortsWeightList;
		
		#endregion

		public void TryJoinToTestGroup(parseJSON config)
		{
			// Only a user with no stored ABTEST choice, and only when the config lists tests, gets
			// a draw; every other call takes the restore branch.
			if(!PlayerPrefs.HasKey("ABTEST") && config.aBTests.Count > 0)
			{
				debugText.text += "\ntry join to test group";
				// ab_test_new_users is a percentage: for 30, chance is 0.3 and the threshold is
				// 0.7, so a roll above 0.7 joins, about 30% of users. Text that isn't a whole
				// number makes Convert.ToInt32 throw.
				float chance = (Convert.ToInt32(config.GetValue("ab_test_new_users")) / 100f);
				float joinToTestGroupChance = 1f - chance;
				float rnd = UnityEngine.Random.value;
				debugText.text += "\nrandom number: " +  rnd*100f;
				debugText.text += "\nchance to be in test group: " + chance*100f;
				if(rnd > joinToTestGroupChance)
				{
					debugText.text += "\nconnected to test group ";
					//connected to test group
					//choose cohort
					abTests = config.aBTests;
					int cohortsCount = abTests.Count;
					debugText.text += "\ncohorts count: " + cohortsCount;
					// Builds cumulative upper bounds: weights 50, 30 and 20 give 50, 80 and 100.
					List<float> cohotsWeighList = new List<float>();
					float cohortAccumulatedWeight = 0f;
					for (int i = 0; i < cohortsCount; i++)
					{
						cohotsWeighList.Add(abTests[i].CohortWeight + cohortAccumulatedWeight);
						cohortAccumulatedWeight += abTests[i].CohortWeight;
					}
					
					// Cohort j wins when rndCohort lies above bound j-1 and at or below bound j,
					// so 65 with bounds 50, 80 and 100 picks cohort 1. If the weights add up to
					// less than 100, a roll above the last bound matches nothing.
					float rndCohort = UnityEngine.Random.value * 100;
					debugText.text += "\nrandom cohort number: " + rndCohort;
					for (int j = 0; j < cohotsWeighList.Count; j++)
					{
						if(j == 0)
						{
							if(rndCohort <= cohotsWeighList[j])
							{
								currentCohort = 0;
								debugText.text += "\ncohort " + abTests[0].id + " selected";
							}
						}
						else if(j >0 && rndCohort >cohotsWeighList[j-1] && rndCohort <=cohotsWeighList[j])
						{
							currentCohort = j;
							debugText.text += "\ncohort " + abTests[j].id + " selected";
						}
					}

					// Storing the test id under ABTEST makes later runs restore this cohort and
					// skip the draw.
					PlayerPrefs.SetInt("ABTestCurrentCohort", currentCohort);
					FacebookAnalyticsManager.SendJoinToABTestEvent(gameObject.GetComponent<Config>().config.aBTests[currentCohort].id);
					AnalyticsManager.Instance.SendJoinToABTestPanel(gameObject.GetComponent<Config>().config.aBTests[currentCohort].id);
					debugText.text += "\nSend Facebook event JoinABTestPanel with paramether " + gameObject.GetComponent<Config>().config.aBTests[currentCohort].id;
					SaveABTest(abTests[currentCohort].id);
					ApplyABTestParamethers(abTests[currentCohort].Paramethers, abTests[currentCohort].id);
				}
				else
				{
					// This marker also counts as a stored choice, so the user is never drawn again
					// and gets no overrides.
					PlayerPrefs.SetString("ABTEST", "NONE_REFERENCE_GROUP");
					debugText.text += "\n reference group selected (no ab tests for this user)";
				}
			}
			else
			{
				//in test group
				if(PlayerPrefs.GetString("ABTEST") != "NONE_REFERENCE_GROUP")
				{
					// The cohort is found again by id, so the overrides still match if the test
					// list is reordered.
					string abTestName = PlayerPrefs.GetString("ABTEST");
					currentCohort = PlayerPrefs.GetInt("ABTestCurrentCohort");
					List<ABTest> abTests = gameObject.GetComponent<Config>().config.aBTests;
					for (int i = 0; i < abTests.Count; i++)
					{
						if(abTests[i].id == abTestName)
						{
							ApplyABTestParamethers(abTests[i].Paramethers, abTests[i].id);
						}
					}
				}
			}
			
		}

		/// <summary>
		/// If the stored ABTEST value is not in currTestNames, the base config is applied again and
		/// the user becomes reference group. A stored reference marker that is not in the list goes
		/// through the same path.
		/// </summary>
		public void CheckIfABTestTurnedOff(List<string> currTestNames)
		{
			debugText.text += "\ncheck if ab test turned off";
			if(PlayerPrefs.GetString("ABTEST") != string.Empty)
			{
				string testName = PlayerPrefs.GetString("ABTEST");
				bool testTurnedOn = false;
				for (int i = 0; i < currTestNames.Count; i++)
				{
					if(currTestNames[i] == testName)
					{
						testTurnedOn = true;
						break;
					}
				}
				if(testTurnedOn)
					debugText.text += "\ncurrent abTest TURN ON";
				else
					debugText.text += "\ncurrent abTest TURN OFF";

				if(!testTurnedOn)
				{
					if(configHandler == null)
						configHandler = gameObject.GetComponent<ConfigHandler>();
					
					configHandler.ApplyConfig(gameObject.GetComponent<Config>().config);
					PlayerPrefs.SetString("ABTEST", "NONE_REFERENCE_GROUP");
					debugText.text += "\n move user to default config (reference group)";
				}
			}
		}

		void SaveABTest(string testName)
		{
			PlayerPrefs.SetString("ABTEST", testName);
			debugText.text += "\n" + testName + " abTest saved";
		}

		/// <summary>
		/// Appends the cohort name to the version label, then passes each key and value to
		/// ConfigHandler.ApplyParametherFromABTest. ConfigHandler is fetched on first use.
		/// </summary>
		void ApplyABTestParamethers(Dictionary<string, string> paramethers, string cohortName)
		{
			versionText.text += cohortName;
			if(configHandler == null)
				configHandler = gameObject.GetComponent<ConfigHandler>();

			for (int i = 0; i < paramethers.Count; i++)
			{
				configHandler.ApplyParametherFromABTest(paramethers.ElementAt(i).Key, paramethers.ElementAt(i).Value);
				debugText.text += "\nparamether " + paramethers.ElementAt(i).Key + " with value: " + paramethers.ElementAt(i).Value + " applied";
			}
		}

		#region TEST_METHODS
		/// <summary>
		/// Inspector check of the join rule, with testChance standing in for ab_test_new_users.
		/// </summary>
		[ContextMenu("Test_TryJoinToTestGroup")]
		public void Test_TryJoinToTestGroup()
		{
			print("chance " + testChance);
			float chance = (float)testChance / (float)100;
			print("fraction " + chance);
			float joinToTestGroupChance = 1f - chance;
			print("joinToTestGroupChance " + joinToTestGroupChance);
			float rnd = UnityEngine.Random.value;
			print("rnd " + rnd);
			if(rnd > joinToTestGroupChance)
			{
				print("success");
			}
			else
			{
				print("failed");
			}
		}

		/// <summary>
		/// Inspector check of cohort selection; testCohortsWeightList needs at least
		/// testCohortsCount entries.
		/// </summary>
		[ContextMenu("Test_JoinToCohorts")]
		public void Test_JoinToCohorts()
		{
			List<float> cohotsWeighList = new List<float>();
			float cohortAccumulatedWeight = 0f;
			for (int i = 0; i < testCohortsCount; i++)
			{
				cohotsWeighList.Add(testCohortsWeightList[i] + cohortAccumulatedWeight);
				cohortAccumulatedWeight += testCohortsWeightList[i];
			}
			
			float rnd = UnityEngine.Random.value * 100;
			print("random number " + rnd);
			for (int i = 0; i < cohotsWeighList.Count; i++)
			{
				if(i == 0)
				{
					if(rnd <= cohotsWeighList[i])
					{
						print("user in cohort 0");
					}
				}
				else if(i >0 && rnd >cohotsWeighList[i-1] && rnd <=cohotsWeighList[i])
				{
					print("user in cohort " + i);
				}
			}
		}
		#endregion

	}
}
