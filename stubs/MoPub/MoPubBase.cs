// Stand-in for the MoPub Unity SDK: the shared configuration types (only those the game names).

public class MoPubBase
{
    public enum AdPosition
    {
        TopCenter
    }

    public enum AdvancedBidder
    {
        AppLovin,
        AdColony,
        Facebook
    }

    public enum RewardedNetwork
    {
        AppLovin,
        AdMob,
        AdColony,
        IronSource,
        Facebook
    }

    public class MediationSetting
    {
    }

    public class SdkConfiguration
    {
        public string AdUnitId;
        public AdvancedBidder[] AdvancedBidders;
        public RewardedNetwork[] NetworksToInit;
        public MediationSetting[] MediationSettings;
    }
}
