/*
 * Game mode that stays locked until a configured level is completed, and that loads the
 * HariRayaLevel scene when it is selected.
 */
using UnityEngine.Assertions;

/// <summary>
/// Game mode data for opening Hari Raya special level
/// </summary>
public class GameModeData_HariRayaSpecial : GameModeData
{
	#region Constants & Properties

	private const string HariRayaLevelScene = "HariRayaLevel";
	
	/// <summary>
	/// Level number checked through GameDataManager; completing that level unlocks this mode.
	/// </summary>
	public int targetLevelToUnlock;

	#endregion
	
	#region GameModeData Functions
	
	public override bool IsLocked()
	{
		return !GameDataManager.gameData.IsLevelCompleted(targetLevelToUnlock);
	}
	
	public override void OnGameModeSelected()
	{
		GameSceneManager.GoToScene(HariRayaLevelScene, false);
	}

	#endregion
}
