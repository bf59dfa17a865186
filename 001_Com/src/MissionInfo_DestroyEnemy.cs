/*
 * Mission definition for destroying an enemy type a target number of times. It uses the enemy's
 * name in its text, and the enemy's icon when no icon is set.
 */
using UnityEngine;

public class MissionInfo_DestroyEnemy : MissionInfo {
	public EnemyId enemyId;

	public override string missionObjectTypeName {
		get {
			return typeof(Mission_DestroyEnemy).Name;
		}
	}

	public override string formattedDescription {
		get {
			string resultDescription = description;
			// A localization key overrides the inline description; {0} becomes the enemy name and
			// {1} targetProgress.
			if(!string.IsNullOrEmpty(descriptionKey)) {
				resultDescription = LocalizationManager.Localize(descriptionKey);
			}
			EnemyInfo enemyInfo = EnemyInfoManager.GetEnemyInfo(enemyId);
			return string.Format(resultDescription, enemyInfo.name, targetProgress);
		}
	}

	public override bool IsMissionAvailable() {
		// Missions flagged as initially available skip the debut check; without game data the
		// mission is unavailable.
		if(isAvailableInitially) {
			return true;
		}
		GameData gameData = GameDataManager.gameData;
		if(gameData == null) {
			return false;
		}
		return gameData.IsEnemyDebuted(enemyId);
	}

	public override Sprite LoadIcon() {
		if(string.IsNullOrEmpty(icon)) {
			return EnemyInfoManager.LoadEnemyIcon(enemyId);
		}
		return base.LoadIcon();
	}
}
