using System.Collections.Generic;
using Facebook.Unity;

namespace Facebook
{
    /// <summary>
    /// The game's front over Facebook app events; the SDK is initialized on first use.
    /// </summary>
    public static class FacebookAnalyticsManager
    {
        public static void TrackEvent(string eventName)
        {
            LogEvent(eventName, null, null);
        }

        public static void TrackEvent(string eventName, int value)
        {
            LogEvent(eventName, value, null);
        }

        public static void SendJoinToABTestEvent(string testId)
        {
            LogEvent("JoinABTestPanel", null, new Dictionary<string, object> { { "test_id", testId } });
        }

        private static void LogEvent(string eventName, float? valueToSum, Dictionary<string, object> parameters)
        {
            if (!FB.IsInitialized)
            {
                FB.Init();
                FB.ActivateApp();
            }

            FB.LogAppEvent(eventName, valueToSum, parameters);
        }
    }
}
