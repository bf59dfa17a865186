using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cloud save: the cloud-sync manager, kept from Preloading on, that pushes each save to the Google
/// Play saved game while the setting is on; the settings' switch of that setting; and Title's
/// cloud-sync panel, which story mode's Play opens while the setting is on: it loads the saved game,
/// then goes on to level selection.
/// </summary>
public static class CloudSync
{
	static GameObject panel;

	public static void BuildManager()
	{
		new GameObject("GameDataCloudSyncManager").AddComponent<GameDataCloudSyncManager>();
	}

	public static void BuildTitlePart(Transform canvas)
	{
		var settingsView = canvas.Find("SettingsPanel").GetComponent<UIViewController>().view;
		var toggle = Scenes.Child(settingsView, "ButtonCloudSync");
		var text = Scenes.Child(toggle.transform, "Text").AddComponent<Text>();
		void Show() { text.text = "Cloud save " + (GameDataCloudSyncManager.enableCloudSync ? "on" : "off"); }
		Show();
		toggle.AddComponent<Button>().onClick.AddListener(() => {
			GameSettingsManager.Set(GameSettings.Field.EnableCloudSync, !GameDataCloudSyncManager.enableCloudSync);
			Show();
		});

		panel = Scenes.Inactive("CloudSyncPanel", canvas);
		var controller = panel.AddComponent<CloudSyncPanelController>();
		controller.loadingViewController = Scenes.BuildLoadingView(panel.transform, "Loading the saved game...", "Unable to load the saved game.");
		Scenes.ButtonGroup(controller.loadingViewController.failedPanel.transform, "Buttons", ("ButtonRetry", controller.LoadGameData), ("ButtonCancel", controller.CancelAndProceed));
	}

	/// <summary>Story mode's Play: the cloud-sync panel while cloud save is on, else level selection.</summary>
	public static void Play(LoadLevelOnClick play)
	{
		if (GameDataCloudSyncManager.enableCloudSync) panel.SetActive(true);
		else play.LoadLevel(ProjectConstants.Scenes.AllScenes.ToList().IndexOf("LevelSelection"));
	}
}
