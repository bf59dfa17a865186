using System;
using System.Xml.Serialization;

/// <summary>
/// One achievement as listed in Resources/Achievement/Data/AchievementDataList: its name, its
/// description (placeholder {0} is targetProgress), the progress that completes it and its reward,
/// if any. facebookId is the achievement's id on Facebook, filled in by FacebookAchievementsAPIPanel
/// and kept by AchievementManager.SaveAchievementDataList.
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
