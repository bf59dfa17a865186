using System;

/// <summary>
/// One achievement as listed in Resources/Achievement/Data/AchievementDataList: its name, its
/// description (placeholder {0} is targetProgress), the progress that completes it and its reward,
/// if any. facebookId is the achievement's id on Facebook, as the list gives it or as
/// FacebookAchievementsAPIPanel fills it in and AchievementManager.SaveAchievementDataList keeps it.
/// </summary>
[Serializable]
public class AchievementData
{
	public AchievementId id;
	public string name;
	public string description;
	public float targetProgress = 1;
	public Reward reward;

	public string facebookId { get; set; }

	public string formattedDescription {
		get {
			return string.Format(description, targetProgress);
		}
	}
}
