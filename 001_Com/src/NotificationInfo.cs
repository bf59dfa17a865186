/*
 * Notification text from resources; only preferredTime's clock time is used when scheduling.
 */
using UnityEngine;
using System;

[Serializable]
public class NotificationInfo {
    public NotificationId id;
    public string title;
    public string message;
    public bool hasPreferredTime;
    public DateTime preferredTime;
}
