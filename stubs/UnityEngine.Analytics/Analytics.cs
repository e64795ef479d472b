// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): custom events are recorded and
// logged instead of sent. No AnalyticsEvent type here: the game declares its own.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        static readonly List<string> events = new List<string>();
        static int flushed;

        // Every custom event name sent, in order.
        public static IReadOnlyList<string> Events
        {
            get { return events; }
        }

        public static void CustomEvent(string customEventName)
        {
            events.Add(customEventName);
            Debug.Log("Analytics: " + customEventName);
        }

        public static void FlushEvents()
        {
            Debug.Log("Analytics: flushed " + (events.Count - flushed) + " events");
            flushed = events.Count;
        }
    }
}
