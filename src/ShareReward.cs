/*
 * Shows the share reward panel 5 s after sharing and pays the stored amount through RewardEffect
 * when the player claims it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShareReward : MonoBehaviour
{
    [SerializeField] 
    private GameObject rewardPanel;
    [SerializeField] 
    private Text rewardText;
    [SerializeField] 
    private RewardEffect rewardEffect;
    [SerializeField] 
    private GameObject rewardCoin;
    
    private double shareReward;

    public void ShowRewardPanelWithDelay(double shareReward)
    {
        // A second call within the 5 s overwrites the amount and schedules another
        // ShowRewardPanel.
        this.shareReward = shareReward;
        Invoke("ShowRewardPanel", 5F);
    }

    private void ShowRewardPanel()
    {
        rewardPanel.SetActive(true);
        rewardCoin.SetActive(true);
        rewardText.text = Utilities.NiceCurrencyFormat(shareReward);
    }
    
    public void OnClick_GetReward()
    {
        SoundManager.Instance.PlaySound(Sounds.AchievementGetReward);
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.ShareSuccessful);
        // The coin is hidden when the reward is claimed.
        rewardCoin.SetActive(false);
        rewardEffect.PlayRewardEffect(shareReward);
    }
}
