/*
 * Draws one day slot of the daily reward panel. A claimed day shows its minion in white with the
 * question mark hidden, while an upcoming day shows the minion tinted black under a question mark.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DailyReward
{
    public class Reward : MonoBehaviour
    {
        [SerializeField] private Image minionImage;
        [SerializeField] private GameObject question;

        public void MarkRewardWasGiven(Sprite s)
        {
            minionImage.sprite = s;
            minionImage.color = Color.white;
            question.SetActive(false);
        }

        public void SetReward(Sprite s)
        {
            minionImage.sprite = s;
            minionImage.color = Color.black;
            question.SetActive(true);
        }
    }
}
