using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

/// <summary>
/// Debug button: once pressed, the next time the player leaves the game only a test notification
/// is scheduled, a few seconds ahead, instead of the normal schedule.
/// </summary>
public class PushTestNotification : MonoBehaviour
{
    [SerializeField] private int delaySec = 10;

    private bool testNotClicked;

    public void OnClick_PushTestNotification()
    {
        testNotClicked = true;
    }

    public bool IsTestNotClicked()
    {
        return testNotClicked;
    }

    public void PushNotification()
    {
        testNotClicked = false;
        NotificationManager.CancelAll();
        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(delaySec), WelrozoManager.Instance.productName, "Test notification", new Color(0, 0.6f, 1), NotificationIcon.Bell);
    }
}
