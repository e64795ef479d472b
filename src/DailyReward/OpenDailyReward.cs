/*
 * Shows the daily reward panel with its "Open" animator trigger, then has the DailyReward
 * component on the same GameObject lay out the day items and choose the available or unavailable
 * view.
 */
using UnityEngine;

namespace DailyReward
{
    public class OpenDailyReward : MonoBehaviour
    {
        [SerializeField] private GameObject dailyRewardPanel;
        
        [SerializeField] private Animator dailyRewardPanelAnimator;
        
        public void OnClick_OpenPanel()
        {
            dailyRewardPanel.SetActive(true);
            dailyRewardPanelAnimator.SetTrigger("Open");
            GetComponent<DailyReward>().RearrangeDaysItems(false);
            GetComponent<DailyReward>().OnPanelOpen();
        }
    }
}
