/*
 * Schedules local Android notifications when the app is paused or quit. Init runs 0.1 s after
 * Start and cancels everything scheduled by the previous session. SendAllNotifications then
 * replaces the whole schedule from messagesLst and hoursLst, unless a test notification takes
 * priority. With the test display flag set, each scheduled time and message is also written to
 * testDebug.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

public class NotificationsManager : MonoBehaviour
{
    public List<String> messagesLst;
    /// <summary>
    /// These are delays in hours, paired by index with messagesLst.
    /// </summary>
    public List<int> hoursLst;

    [SerializeField] private PushTestNotification pushTestNotification;
    private String _title;
    private bool testDisplayNotificationsList;

    [SerializeField] private UnityEngine.UI.Text testDebug;

	void Start()
	{
		Invoke("Init", 0.1f);
	}
	
	private void Init()
	{
		NotificationManager.CancelAll();

		_title = WelrozoManager.Instance.productName;

		if (Settings.Instance.IsNotificationsEnable())
		{
		}
	}
    
    public void EnableIOSNotificationsFromSettings()
    {
    }

    public void TestDisplayAllNotificationsList()
    {
        testDisplayNotificationsList = true;
        SendAllNotifications();
    }

    void SendAllNotifications()
	{
		// A pending test notification is pushed on its own, and the regular schedule is left
		// untouched.
		if (pushTestNotification.IsTestNotClicked())
		{
            pushTestNotification.PushNotification();
			return;
		}

		NotificationManager.CancelAll();
		if (Settings.Instance.IsNotificationsEnable())
		{
            // Only the messages are shuffled, so the hours keep their order and get paired with
            // different texts each time. The loop reads hoursLst[i], so hoursLst needs at least
            // messagesLst.Count − 1 entries.
            Utilities.Shuffle(messagesLst);

            for (var i = 0; i < messagesLst.Count - 1; i++)
            {
                // An entry of 3 hours becomes a delay of 10800 s.
                SendNotif(messagesLst[i], hoursLst[i] * 3600);
            }
        }
	}

	void SendFirstNotif()
	{
		NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(3600), "Your bank is full", "Come back to spend your coins!", new Color(0, 0.6f, 1), NotificationIcon.Heart);

		if (testDisplayNotificationsList)
		{
			var notifDateTime = DateTime.Now.AddSeconds(3600);
			// This assigns the text rather than appending to it, so it starts a fresh debug list.
			testDebug.text = notifDateTime.ToShortDateString() + " " + notifDateTime.ToShortTimeString() + ": Come back to spend your coins!"; 
		}
	}


	void SendDailyRewardNotif()
	{
		if (PlayerPrefs.HasKey("TimeToNextDailyReward"))
		{
			// The key holds a DateTime.ToBinary value as a string. The notification is scheduled
			// only if that time is still in the future.
			var endingTime = Convert.ToInt64(PlayerPrefs.GetString("TimeToNextDailyReward"));
			var endTime = DateTime.FromBinary(endingTime);
        
			if (endTime > DateTime.Now)
			{
				var timespanToDailyReward = DateTime.FromBinary(endingTime) - DateTime.Now;
				NotificationManager.SendWithAppIcon(timespanToDailyReward, _title, "Your Mega-Evolution is ready", new Color(0, 0.6f, 1), NotificationIcon.Heart);

				if (testDisplayNotificationsList)
				{
					var notifDateTime = DateTime.Now.Add(timespanToDailyReward);
					testDebug.text += "\n" + notifDateTime.ToShortDateString() + " " + notifDateTime.ToShortTimeString() + ": Your Mega-Evolution is ready"; 
				}
			}
		}
	}
	
	void SendNotif(String message, int seconds)
	{
		NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), "Collect new weapons", "and your FREE +5 Tickets!", new Color(0, 0.6f, 1), NotificationIcon.Star);
		if (testDisplayNotificationsList)
		{
			var notifDateTime = DateTime.Now.AddSeconds(seconds);
			testDebug.text += "\n" + notifDateTime.ToShortDateString() + " " + notifDateTime.ToShortTimeString() + ": " + message; 
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
			SendAllNotifications();
	}

	private void OnApplicationExit()
	{
		SendAllNotifications();
	}

	private void OnApplicationQuit()
	{
		SendAllNotifications();
	}
}
