/*
 * Debug actions: reset saved data to defaults, or load debug data and unlock every level, then
 * reload the scene.
 */
using UnityEngine;

public class DebugPanelController : MonoBehaviour {

	public void Reset()
	{
		GameDataManager.ResetGameDataDefault();
		GameSceneManager.ReloadCurrentScene();
	}

	public void Unlock()
	{
		GameDataManager.ResetGameDataDebug();
		GameDataManager.gameData.UnlockAllLevels();
		GameSceneManager.ReloadCurrentScene();
	}
}
