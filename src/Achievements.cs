/*
 * Holds the list of Achievement entries and the sprites, menu objects and popup text they reach
 * through Achievements.Instance. Game code passes an enum value and UI buttons pass an enum name;
 * both are forwarded to the matching entry, which updates its own progress and display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Achievements : SingletonBehaviour<Achievements>
{
    public List<Achievement> AchievementsLst;
    
    // Cup image
    public Sprite BronzeCupSpr;
    public Sprite SilverCupSpr;
    public Sprite GoldCupSpr;

    // Button image
    public Sprite GreenButtonSpr;
    public Sprite GrayButtonSpr;

    // Page icon on main menu
    public GameObject AchievementsButton; // will be turned on when the tutorial is finished, button with "trophy"
    public GameObject ExclamationGO; // will be turned on when an achievement level is reached
    
    // Pop up that shows what achievement was unlocked
    public Text PopUpText; // Activate game object as a parent

    private void Start()
    {
        // Invoke finds the method by its name string, so renaming Init breaks this delayed call.
        Invoke("Init", .2f);
    }

    private void Init()
    {
        if (TutorialManager.Instance.currentStep == TutorialStep.Finished)
        {
            AchievementsButton.SetActive(true);
        }
    }
    
    public void UpdateAllAchievements()
    {
        for (int i = 0; i < AchievementsLst.Count; i++)
        {
            AchievementsLst[i].UpdateUI();
        }
    }

    /// <summary>
    /// The string is compared with each entry's enum name, so a button must pass it exactly, such
    /// as "MergeExplorer". An unmatched name makes Find return null, and the call then throws.
    /// </summary>
    public void OnClick_GetReward(string achievement)
    {
        AchievementsLst.Find(x => x.AchievementsEnum.ToString() == achievement).GetReward();
    }

    public void Increase(AchievementsEnum achievement)
    {
        AchievementsLst.Find(x => x.AchievementsEnum == achievement).Increase();
    }

    [ContextMenu("Test_MergerExplorerIncrease")]
    public void Test_MergerExplorerIncrease()
    {
        // Targets the first entry in the list by position, whatever achievement it holds.
        AchievementsLst[0].Increase();
    }

    public void DisplayPopUp(string achievementName)
    {
        PopUpText.text = achievementName;
        
        Invoke("DisplayPopUpWithDelay", 2f);
    }

    private void DisplayPopUpWithDelay()
    {
    }

    [ContextMenu("Reset All Achievements")]
    public void ResetAllAchievements()
    {
        // Clears level, points and the pending reward on every entry, then redraws them all in one
        // pass.
        for (int i = 0; i < AchievementsLst.Count; i++)
        {
            AchievementsLst[i].SetCurrLevel(0);
            AchievementsLst[i].SetCurrPoints(0);
            AchievementsLst[i].SetRewardAvailable(false);
        }
        
        UpdateAllAchievements();
    }
    
    [ContextMenu("IncreaseX10AllPrices")]
    public void IncreaseX10AllPrices()
    {
        // Multiplies the first three rewards of each entry by ten in place. Running it twice gives
        // a factor of 100. Each Rewards array needs at least three items.
        for (int i = 0; i < AchievementsLst.Count; i++)
        {
            AchievementsLst[i].Rewards[0] = AchievementsLst[i].Rewards[0] * 10;
            AchievementsLst[i].Rewards[1] = AchievementsLst[i].Rewards[1] * 10;
            AchievementsLst[i].Rewards[2] = AchievementsLst[i].Rewards[2] * 10;
        }
    }
}
