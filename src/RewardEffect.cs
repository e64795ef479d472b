/*
 * Animates a reward coin from startPos to endPos, then counts the coin or gem label up and adds
 * the reward to the game totals. A play call hides the coin and starts the move. The move's
 * completion callback starts the label count-up, and the count-up's callback credits the amount.
 * canPlay blocks new plays for 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardEffect : MonoBehaviour
{
    [SerializeField] private GameObject rewardCoinGO;
    [SerializeField] private GameObject totalCoinsParent;

    [SerializeField] private GameObject startPos;
    [SerializeField] private GameObject endPos;

    private double rewardAmount;
    /// <summary>
    /// Gate against overlapping effects; cleared by ResetCanPlayFlag 3 seconds after a play starts.
    /// </summary>
    private bool canPlay = true;
    
    public void SetStartPositionAndDisplayCoinWithDelay(float delay)
    {
        Invoke(nameof(SetStartPositionAndDisplayCoin), delay);
    }

    private void SetStartPositionAndDisplayCoin()
    {
        rewardCoinGO.SetActive(true);
        // A high sibling index draws the coin after most of its siblings, so it appears on top.
        rewardCoinGO.transform.SetSiblingIndex(30);
        rewardCoinGO.GetComponent<Transform>().position = startPos.GetComponent<Transform>().position;
    }
    
    public void PlayRewardEffect(double reward)
    {
        if (canPlay)
        {
            canPlay = false;
            // Calls made during the 3 seconds are dropped, not queued.
            Invoke(nameof(ResetCanPlayFlag), 3f);
            rewardCoinGO.SetActive(false);
            rewardAmount = reward;
            // rewardAmount is stored first because the callbacks read it after the move finishes.
            GameAnims.moveLabelAnimation(rewardCoinGO, transform.parent.gameObject, totalCoinsParent.gameObject, startPos.transform.localPosition, endPos.transform.localPosition, 1f, LerpCoins);   
        }
    }

    public void PlayRewardEffectXCoins(int reward)
    {
        if (canPlay)
        {
            canPlay = false;
            Invoke(nameof(ResetCanPlayFlag), 3f);
            rewardCoinGO.SetActive(false);
            rewardAmount = reward;
            GameAnims.moveLabelAnimation(rewardCoinGO, transform.parent.gameObject, totalCoinsParent.gameObject, startPos.transform.localPosition, endPos.transform.localPosition, 1f, LerpXCoins);   
        }
    }
    
    private void ResetCanPlayFlag()
    {
        canPlay = true;
    }
    
    private void LerpCoins()
    {
        SoundManager.Instance.PlaySound(Sounds.AchievementGetReward);
        // The label counts from the current total to total plus reward over 1 second; coins are
        // only credited in the callback.
        GameAnims.lerpTextLabel(UIManager.Instance.TotalCoinsText, GameManager.Instance.TotalCoins, (GameManager.Instance.TotalCoins + rewardAmount), 0, LerpCoinsCollback, 1f);
    }
    
    private void LerpCoinsCollback()
    {
        // Crediting happens after the count-up ends, so the shown label and the stored total agree
        // at the end.
        GameManager.Instance.AddCoins(rewardAmount);
        Achievements.Instance.Increase(AchievementsEnum.LittleFarmer);
    }

    private void LerpXCoins()
    {
        GameAnims.lerpTextLabel(UIManager.Instance.TotalGemsText, GameManager.Instance.TotalGems, (GameManager.Instance.TotalGems + rewardAmount), 0, LerpXCoinsCollback, .5f);
    }

    private void LerpXCoinsCollback()
    {
        GameManager.Instance.AddGems(rewardAmount);
    }
}
