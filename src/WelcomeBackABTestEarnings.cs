using Ads.WelcomeBack;
using UnityEngine;


public class WelcomeBackABTestEarnings : MonoBehaviour
{
    [SerializeField]
    bool abTestEnable = true;

    //x2
    //x3
    int currentMultiplier;


    bool canGetCoins = true;


    /// <summary>
    /// Always 3, whatever the test or currentMultiplier.
    /// </summary>
    public int GetCoinsMultiplier()
    {
        return 3;
    }

    void AllowCanGetCoins()
    {
        canGetCoins = true;
    }

    public void OnShowPanel()
    {
        if(abTestEnable)
        {
            // Value 2 is tagged as the x2 panel and 3 as x3. No other value sends an event.
            if (currentMultiplier == 2) //x2
            {
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WelcomeBackAB_ShowX2Panel);
            }
            else if (currentMultiplier == 3) //x3
            {
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WelcomeBackAB_ShowX3Panel);
            }
        }
    }

    public void OnVideoWatched()
    {
        if(abTestEnable)
        {

            // Uses the same 2 and 3 mapping as OnShowPanel, so video events line up with panel
            // events.
            if (currentMultiplier == 2)
            {
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WelcomeBackAB_X2VideoWatched);
            }
            else if (currentMultiplier == 3)
            {
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WelcomeBackAB_X3VideoWatched);
            }

        }
    }
}
