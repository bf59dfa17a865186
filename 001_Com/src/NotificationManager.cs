/*
 * Loads notification definitions from an XML resource once, in the static constructor, and keys
 * them by id. Scheduling by id looks up the definition, may move the fire time to a preferred
 * clock time, converts the time to a delay from now, and sends it to the Android notification
 * plugin with the id cast to int. Cancelling uses the same int id, so a scheduled notification can
 * be cancelled by its enum value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;

// A wrapper class for the notification API.
// We should only work with the notification API from here.
public static class NotificationManager {
	private const string NotificationInfoListInResources = "Notification/NotificationInfoList";

    private static List<NotificationInfo> notificationInfoList;
	private static Dictionary<NotificationId, NotificationInfo> notificationInfoLookup;

    static NotificationManager() {
        Initialize();
    }

	/// <summary>
	/// If the resource fails to deserialize, the lookup stays null and every schedule-by-id call
	/// quietly does nothing.
	/// </summary>
	private static void Initialize() {
        notificationInfoList = DataSerializer.DeserializeXmlInResources<List<NotificationInfo>>(NotificationInfoListInResources);

        if (notificationInfoList != null) {
            notificationInfoLookup = new Dictionary<NotificationId, NotificationInfo>();
            foreach (var info in notificationInfoList) {
                // Duplicate ids keep the last entry in the list.
                notificationInfoLookup[info.id] = info;
            }
        }
	}

    public static void ScheduleLocalNotification(NotificationId id, DateTime fireDate, bool cancelExisting) {
        NotificationInfo info = null;
        if (notificationInfoLookup != null) {
            notificationInfoLookup.TryGetValue(id, out info);
        }
        if (info != null) {
            ScheduleLocalNotification(info, fireDate);
        }
    }

    public static void ScheduleLocalNotification(NotificationInfo info, DateTime fireDate) {
        var actualFireDate = fireDate;
        if (info.hasPreferredTime) {
            // Moves to the preferred clock time on the requested day, or on the next day when that
            // time is earlier than the requested time.
            actualFireDate = new DateTime(fireDate.Year, fireDate.Month, fireDate.Day, info.preferredTime.Hour, info.preferredTime.Minute, info.preferredTime.Second);
            // Example: a request for 20:30 with a preferred time of 09:00 first gives 09:00 that
            // day, which is earlier, so it becomes 09:00 the next day; a request for 07:00 stays
            // at 09:00 that same day.
            if (actualFireDate < fireDate) {
                actualFireDate = actualFireDate.AddDays(1);
            }
        }
        ScheduleLocalNotification(actualFireDate, (int)info.id, info.title, info.message);
    }

    public static void ScheduleLocalNotification(NotificationInfo info, TimeSpan delay) {
        ScheduleLocalNotification(delay, (int)info.id, info.title, info.message);
    }

    public static void ScheduleLocalNotification(DateTime fireDate, int id, string title, string message) {
        // The absolute time becomes a delay from the current local time; a time already past gives
        // a negative delay.
        ScheduleLocalNotification(fireDate - DateTime.Now.ToLocalTime(), id, title, message);
    }

    public static void ScheduleLocalNotification(TimeSpan delay, int id, string title, string message) {
        // Ticker reuses the message text, and sound, vibration and light are always on for every
        // notification.
        NotificationParams p = new NotificationParams {
            Id = id,
            Delay = delay,
            Title = title,
            Message = message,
            Ticker = message,
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Message,
            SmallIconColor = Color.white,
            LargeIcon = "app_icon",
        };

        Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(p);
    }

    public static void CancelLocalNotification(NotificationId id) {
        CancelLocalNotification((int)id);
    }

    public static void CancelLocalNotification(int id) {
        Assets.SimpleAndroidNotifications.NotificationManager.Cancel(id);
    }

    public static void CancelAllLocalNotifications() {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }
}
