// Stand-in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications): a
// local notification is logged when sent or cancelled and kept while scheduled (nothing is shown).
using System;
using System.Collections.Generic;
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
        /// <summary>The notifications scheduled and not cancelled; one per id, the last sent.</summary>
        public static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        public static void SendCustom(NotificationParams p)
        {
            scheduled.RemoveAll(n => n.Id == p.Id);
            scheduled.Add(p);
            Debug.Log("[notification] " + p.Id + " in " + p.Delay + ": " + p.Title + " - " + p.Message);
        }

        public static void Cancel(int id)
        {
            scheduled.RemoveAll(n => n.Id == id);
            Debug.Log("[notification] cancel " + id);
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Debug.Log("[notification] cancel all");
        }
    }
}
