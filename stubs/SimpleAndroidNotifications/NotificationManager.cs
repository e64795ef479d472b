// Stand-in for Simple Android Notifications' NotificationManager: scheduled notifications are kept
// in a list and logged; CancelAll empties it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        static readonly List<(string Title, string Message, TimeSpan Delay)> scheduled = new List<(string Title, string Message, TimeSpan Delay)>();

        // What is scheduled now, in the order it was sent.
        public static IReadOnlyList<(string Title, string Message, TimeSpan Delay)> Scheduled
        {
            get { return scheduled; }
        }

        // smallIcon is the game's NotificationIcon, which lives in the game's assembly.
        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, Enum smallIcon)
        {
            scheduled.Add((title, message, delay));
            Debug.Log("Notification: \"" + title + "\" \"" + message + "\" in " + delay);
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Debug.Log("Notification: all cancelled");
        }
    }
}
