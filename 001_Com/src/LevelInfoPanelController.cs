using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelInfoPanelController : UIViewController {
	public Text textLevel;
	public ScrollRect descriptionPanelScroller;
	
	private int selectedLevel;
	
	public void Show(int level) {
		selectedLevel = level;
		textLevel.text = selectedLevel.ToString();
		Show();
	}
	
	/// <summary>
	/// The reset waits until the end of the frame, presumably after layout rebuilds, so the content
	/// height is known before scrolling to the top.
	/// </summary>
	protected override void ActivateView() {
		base.ActivateView();
		StartCoroutine(DelayResetScroller());
	}
	
	private IEnumerator DelayResetScroller() {
		yield return new WaitForEndOfFrame();
		descriptionPanelScroller.verticalNormalizedPosition = 1f;
	}
	
	public void StartLevel(int level) {
		selectedLevel = level;
		StartLevel();
	}
	
	/// <summary>
	/// Level 1 always routes through the opening movie and does not record lastSelectedLevel.
	/// </summary>
	public void StartLevel() {
		if(selectedLevel == 1) {
			GameSceneManager.GoToScene("OpeningMovie");
		}
		else {
			// The level's scene loads once it is in the build or its bundle is ready.
			Singleton<LevelSceneLoadController>.instance.LevelSceneReadyToLoadEvent += OnLevelSceneReadyToLoad;
			Singleton<LevelSceneLoadController>.instance.ProcessLevelSceneLoad(selectedLevel);
		}
	}

	private void OnDestroy() {
		// A start whose level did not load (its download declined or failed) leaves its handler on
		// the controller kept across scenes.
		if(Singleton<LevelSceneLoadController>.instance != null) {
			Singleton<LevelSceneLoadController>.instance.LevelSceneReadyToLoadEvent -= OnLevelSceneReadyToLoad;
		}
	}

	private void OnLevelSceneReadyToLoad() {
		Singleton<LevelSceneLoadController>.instance.LevelSceneReadyToLoadEvent -= OnLevelSceneReadyToLoad;
		var sceneIndex = LevelInfoManager.GetLevelSceneIndex(selectedLevel);
		// The level's scene index must be a valid index into AllScenes.
		var sceneName = ProjectConstants.Scenes.AllScenes[sceneIndex];
		GameSceneManager.GoToScene(sceneName);
		LevelListController.lastSelectedLevel = selectedLevel;
	}
}
