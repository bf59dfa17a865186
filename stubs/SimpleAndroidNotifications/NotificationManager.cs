// Stand-in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications): a
// local notification is only logged when sent or cancelled (nothing is shown).
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Message }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        public static void SendCustom(NotificationParams p)
        {
            Debug.Log("[notification] " + p.Id + " in " + p.Delay + ": " + p.Title + " - " + p.Message);
        }

        public static void Cancel(int id)
        {
            Debug.Log("[notification] cancel " + id);
        }

        public static void CancelAll()
        {
            Debug.Log("[notification] cancel all");
        }
    }
}
