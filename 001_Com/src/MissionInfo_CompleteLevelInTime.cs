/*
 * Mission definition for finishing a given level within targetProgress seconds. It is available
 * once that level is completed, and it names Mission_CompleteLevelInTime as its runtime type.
 */
using UnityEngine;
using System;

[Serializable]
public class MissionInfo_CompleteLevelInTime : MissionInfo {
	private const string DefaultIcon = "Icon_CompleteLevelInTime";
	public int level;

	public override Sprite LoadIcon() {
		if(string.IsNullOrEmpty(icon)) {
			// This is written into the field, so later calls and the base loader both see the
			// default name.
			icon = DefaultIcon;
		}
		return base.LoadIcon();
	}

	public override string missionObjectTypeName {
		get {
			return typeof(Mission_CompleteLevelInTime).Name;
		}
	}

	public override string formattedTitle {
		get {
			return string.Format(title, level);
		}
	}

	public override string formattedDescription {
		get {
			var timeSpan = TimeSpan.FromSeconds(targetProgress);
			// In description, {0} is the level and {1} is the time limit built from targetProgress
			// seconds.
			return string.Format(description, level, UIUtility.GetTimerString(timeSpan));
		}
	}

	public override bool IsMissionAvailable() {
		return GameDataManager.gameData.IsLevelCompleted(level);
	}
}
