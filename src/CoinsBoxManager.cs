/*
 * Works out a coin reward from the current minions' production, shows it on the shared reward
 * panel, and pays it out when that panel closes. OnVideoWatched stores the amount in rewardValue
 * and passes onVideoEffectClose to the panel as its close callback. Start adds OnVideoEffectClosed
 * to that delegate, and a delegate is passed by its value at the time of the call, so Start must
 * run before OnVideoWatched for the payout step to fire.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsBoxManager : MonoBehaviour
{
    public System.Action onVideoEffectClose;
    [SerializeField]
    private Sprite rewardSprite;
    [SerializeField]
    private Text coinsRewardEffectText;
    [SerializeField]
    private RewardEffect coinsRewardEffect;

    private double rewardValue;

    void Start()
    {
        onVideoEffectClose += OnVideoEffectClosed;
    }

    [ContextMenu("On Video Watched")]
    public void OnVideoWatched()
    {
        double totalProduction = 0;
        Minion[] minionsOnMap = FindObjectsOfType<Minion>();
        for (int i = 0; i < minionsOnMap.Length; i++)
        {
            totalProduction += minionsOnMap[i].GetProduceCoinsValue();
        }

        // The reward is 120 times the summed production of every Minion found in the scene. For
        // example, three minions giving 5 each make 15 * 120 = 1800 coins, and with no minions the
        // reward is 0.
        rewardValue = totalProduction * 120;

        // FIRST PAGE
        Features.VideoWatchedEffect.Instance.ShowEffect("YOU GOT " + Utilities.NiceCurrencyFormat(rewardValue, 2) + " COINS BOOST! Nice!", rewardSprite, onVideoEffectClose);
        Facebook.FacebookAnalyticsManager.TrackEvent("coinsbox_shown");
    }

    public void OnVideoEffectClosed()
    {
        // SECOND PAGE
        coinsRewardEffectText.text = Utilities.NiceCurrencyFormat(rewardValue, 2);
        coinsRewardEffect.PlayRewardEffect(rewardValue);

        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.coinBoxBoosterVideoClicked);
    }
}
