// Stand-in for the Facebook Unity SDK's app events (Facebook.Unity.FB): Init completes at once and
// each app event is logged in one line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }

        public static void ActivateApp()
        {
            Debug.Log("FB: app activated");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string line = "FB: " + logEvent;
            if (valueToSum.HasValue)
            {
                line += " value " + valueToSum.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (parameters != null && parameters.Count > 0)
            {
                line += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
            }
            Debug.Log(line);
        }
    }
}
