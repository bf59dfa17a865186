/*
 * Always-revealed achievement whose progress is the saved YoyoBlast usage count, re-read on
 * UseWeapon messages from the Ali player.
 */
using UnityEngine;

public class Achievement_MasterYoyoBlast : AchievementObject
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener<Entity> ("UseWeapon", OnUseWeapon);
		}
	}

	private void OnUseWeapon(Entity entity)
	{
		// The cast gives null for entities that are not players, and those messages are skipped.
		PlayerEntity playerEntity = entity as PlayerEntity;
		if (playerEntity == null || playerEntity.characterId != CharacterId.Ali) return;
		
		OnProgressUpdated(); 
	}

	public override bool IsRevealed()
	{
		return true;
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.usageCount_YoyoBlast;
	}		
}
