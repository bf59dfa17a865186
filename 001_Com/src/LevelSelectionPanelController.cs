/*
 * On start, plays an event when any level record exists, then subscribes to the list and builds it
 * with the total level count. A selection either opens the info panel or starts the level.
 */
using UnityEngine;

public class LevelSelectionPanelController : MonoBehaviour {
	public LevelListController levelListController;
	public LevelInfoPanelController levelInfoPanelController;
	public bool showInfoPanelForFirstLevelOnly;
	
	private void Start() {
		if(GameDataManager.gameData.levelRecords.Count > 0) {
			GameEventManager.instance.PlayEvent("ProceedStoreEvent");
		}
		
		levelListController.LevelSelectedEvent += OnLevelSelected;
		levelListController.GenerateLevelList(LevelInfoManager.GetLevelTotal());
	}
	
	private void OnLevelSelected(int level) {
		// With the flag set, every level after the first skips the info panel and starts at once.
		if(level > 1 && showInfoPanelForFirstLevelOnly) {
			levelInfoPanelController.StartLevel(level);
		}
		else {
			levelInfoPanelController.Show(level);
		}
	}
}
