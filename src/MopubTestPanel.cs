using UnityEngine;

/// <summary>
/// Ad-unit sets for testing MoPub, picked by PlayerPrefs "MopubIDFromTest". Set 0 is the game's
/// own ad units; an unknown set number falls back to it.
/// </summary>
public class MopubTestPanel : MonoBehaviour
{
    [SerializeField] private string[] bannerIDs = { "YOUR_BANNER_AD_UNIT_ID" };
    [SerializeField] private string[] interstitialIDs = { "YOUR_INTERSTITIAL_AD_UNIT_ID" };
    [SerializeField] private string[] rewardedVideoIDs = { "YOUR_REWARDED_VIDEO_AD_UNIT_ID" };

    public string GetBannerID(int setNumber)
    {
        return GetID(bannerIDs, setNumber);
    }

    public string GetInterstitialID(int setNumber)
    {
        return GetID(interstitialIDs, setNumber);
    }

    public string GetRewardedVideoID(int setNumber)
    {
        return GetID(rewardedVideoIDs, setNumber);
    }

    private static string GetID(string[] ids, int setNumber)
    {
        return (setNumber > 0 && setNumber < ids.Length) ? ids[setNumber] : ids[0];
    }
}
