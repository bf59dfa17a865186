/// <summary>
/// Notification kinds; Default is value 0.
/// </summary>
public enum NotificationId {
    Default,
    DailyReward,
    NewMission
}
