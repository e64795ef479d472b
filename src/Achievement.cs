using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A three-tier achievement. LevelNames, Rewards and Points each need at least 3 entries, and
/// GoldStars needs at least 2.
/// </summary>
[System.Serializable]
public class Achievement
{
    public AchievementsEnum AchievementsEnum;
    public string[] LevelNames; // 3 names
    public double[] Rewards; // 3 prices
    public int[] Points; // 3 requirements
    public string DescriptionStart; // Unite
    public string DescriptionEnd; // 25 coins at once
    
    // UI elements
    public Text NameText;
    public Text DescriptionText;
    public GameObject[] GoldStars; // 2 stars
    public Image CupImage;
    public Text RewardText;
    public Image ButtonImage;
    public Text ProgressText;
    public Image ProgressSliderImage;

    private int _currLevel; // 0..2, when > 2 => done
    private int _currPoints;

    private bool _rewardAvailable;

    public void Increase()
    {
        // In order to avoid "initial interval increase"
        if (AchievementsEnum == AchievementsEnum.MergeExplorer && _currPoints == 0)
        {
            _currPoints = 1;
        }
        
        _currPoints++;
        
        // The check is for an exact match, so points that skip past the target never level up.
        if (_currPoints == Points[_currLevel])
        {
            LevelUp();
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        NameText.text = LevelNames[_currLevel];
        DescriptionText.text = DescriptionStart + " " + Points[_currLevel] + " " + DescriptionEnd;
        
        for (int i = 0; i < GoldStars.Length; i++)
        {
            GoldStars[i].SetActive(i < _currLevel);
        }

        switch (_currLevel)
        {
            case 0:
                CupImage.sprite = Achievements.Instance.BronzeCupSpr;
                break;
            case 1:
                CupImage.sprite = Achievements.Instance.SilverCupSpr;
                break;
            case 2:
                CupImage.sprite = Achievements.Instance.GoldCupSpr;
                break;
        }

        // With a reward pending, _currLevel must be at least 1 because the reward reads
        // Rewards[_currLevel - 1]. A pending reward at level 0 is moved up to level 1 here.
        if (_rewardAvailable && _currLevel == 0) _currLevel = 1; // in case first achievement should be immediately available
        
        RewardText.text = _rewardAvailable ? Utilities.NiceCurrencyFormat(Rewards[ReachedTier()], 2) : 
                                             Utilities.NiceCurrencyFormat(Rewards[_currLevel], 2);
        ButtonImage.sprite = _rewardAvailable ? Achievements.Instance.GreenButtonSpr : Achievements.Instance.GrayButtonSpr;

        ProgressText.text = _currPoints + "/" + Points[_currLevel];
        // When the top tier is done, progress can show more than 100% because points keep rising
        // past Points[2].
        ProgressSliderImage.fillAmount = (float)_currPoints / (float)Points[_currLevel];
    }

    private void LevelUp()
    {
        _currLevel++;
        // The level is capped at 2, so the gold cup stays on show once the third tier is reached;
        // ReachedTier then points the reward at the third tier.
        if (_currLevel > 2) _currLevel = 2; // in case user opened other achievements and progress showed is over 100%
        
        _rewardAvailable = true;
        
        UpdateUI();
        
        // Exclamation mark on the main menu
        Achievements.Instance.ExclamationGO.SetActive(true);
        
        // PopUp that achievement was unlocked
        Achievements.Instance.DisplayPopUp(LevelNames[_currLevel]);

        SoundManager.Instance.PlaySound(Sounds.AchievementUnlocked);
    }

    public void GetReward()
    {
        if (_rewardAvailable)
        {
            // Pays the tier that was just completed.
            GameManager.Instance.AddCoins(Rewards[ReachedTier()]);
            _rewardAvailable = false;
            UpdateUI();
            SoundManager.Instance.PlaySound(Sounds.AchievementGetReward);
        }
    }

    // One below the tier now shown, or the top tier once its points are reached.
    private int ReachedTier()
    {
        return _currPoints >= Points[2] ? 2 : _currLevel - 1;
    }

    public int GetCurrLevel() {return _currLevel;}
    public int GetCurrPoints() {return _currPoints;}
    public bool GetRewardAvailable() {return _rewardAvailable;}

    public void SetCurrLevel(int level) {_currLevel = level;}
    public void SetCurrPoints(int points) {_currPoints = points;}
    public void SetRewardAvailable(bool available) {_rewardAvailable = available;}
}
