using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the scenes hold, as the editor would have set it up: the game's components and the
/// public fields the scenes give them.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		EngineHost.buildScenes.AddRange(ProjectConstants.Scenes.AllScenes);
		EngineHost.sceneBuilders[Program.FirstScene] = BuildPreloading;
		EngineHost.sceneBuilders["Splash"] = BuildSplash;
	}

	static void BuildPreloading()
	{
		new GameObject("GameBundleManager").AddComponent<GameBundleManager>();
		new GameObject("GameDataManager").AddComponent<GameDataManager>();
		new GameObject("LocalizationSettings").AddComponent<LocalizationSettingsInitializer>();

		var canvas = new GameObject("Canvas");
		BuildMessageBox(canvas.transform);
		BuildAssetBundleDownloadPanel(canvas.transform);

		var panel = Child(canvas.transform, "PreloadingPanel").AddComponent<PreloadingPanelController>();
		panel.promptConnectionRetryMessage = "Unable to connect to the server. Try again?";
		panel.promptGameUpdateMessage = "A new version of the game is available. Update now?";
		panel.promptDownloadUpdateMessageFormat = "New content is available ({0}, free space {1}). Download now?";
	}

	static void BuildSplash()
	{
		var canvas = new GameObject("Canvas");
		var image = Child(canvas.transform, "SplashImage").AddComponent<Image>();

		// The splash art is a blank placeholder.
		var splash = Child(canvas.transform, "SplashPanel");
		splash.SetActive(false);
		var controller = splash.AddComponent<SplashImagePanelController>();
		controller.splashImage = image;
		controller.imageInfoList = new[] {
			new SplashImageInfo { sprite = BlankSprite("Logo") },
			new SplashImageInfo { sprite = BlankSprite("Title") },
		};
		controller.nextSceneName = Program.SplashNextScene;
		splash.SetActive(true);
	}

	/// <summary>
	/// A view controller with its hidden view, its fields set before it wakes up, as in a scene.
	/// </summary>
	static void BuildView<T>(Transform parent, string name, Action<T, Transform> setup) where T : ViewController
	{
		var root = Child(parent, name);
		root.SetActive(false);
		var controller = root.AddComponent<T>();
		var view = Child(root.transform, "View");
		view.SetActive(false);
		controller.view = view.transform;
		setup(controller, view.transform);
		root.SetActive(true);
	}

	static void BuildMessageBox(Transform parent)
	{
		BuildView<MessageBox>(parent, "MessageBox", (box, view) => {
			box.textMessage = Child(view, "TextMessage").AddComponent<Text>();
			box.buttonsOk = ButtonGroup(view, "ButtonsOk", ("ButtonOk", box.SelectOk));
			box.buttonsYesNo = ButtonGroup(view, "ButtonsYesNo", ("ButtonYes", box.SelectYes), ("ButtonNo", box.SelectNo));
			box.buttonsConfirm = ButtonGroup(view, "ButtonsConfirm", ("ButtonConfirm", box.SelectConfirm));
		});
	}

	static void BuildAssetBundleDownloadPanel(Transform parent)
	{
		BuildView<AssetBundleDownloadPanelController>(parent, "AssetBundleDownloadPanel", (panel, view) => {
			panel.downloadPromptPanel = Child(view, "DownloadPrompt");
			panel.downloadUnavailablePanel = Child(view, "DownloadUnavailable");
			panel.downloadingPanel = Child(view, "Downloading");
			panel.downloadFailedPanel = Child(view, "DownloadFailed");
			panel.downloadCompletedPanel = Child(view, "DownloadCompleted");
			panel.downloadCancelledPanel = Child(view, "DownloadCancelled");
			panel.textPromptMessage = Child(panel.downloadPromptPanel.transform, "TextPrompt").AddComponent<Text>();
			panel.textCurrentDownloadBundle = Child(panel.downloadingPanel.transform, "TextBundle").AddComponent<Text>();
			var meter = Child(panel.downloadingPanel.transform, "ProgressMeter");
			panel.downloadProgressMeter = meter.AddComponent<ProgressMeter>();
			panel.downloadProgressMeter.textProgress = Child(meter.transform, "TextProgress").AddComponent<Text>();
			panel.downloadProgressMeter.progressMeter = Child(meter.transform, "Meter").AddComponent<ValueMeter>();
		});
	}

	static GameObject ButtonGroup(Transform parent, string name, params (string name, Action onClick)[] buttons)
	{
		var group = Child(parent, name);
		foreach (var (buttonName, onClick) in buttons)
		{
			var button = Child(group.transform, buttonName).AddComponent<Button>();
			button.onClick.AddListener(() => onClick());
		}
		return group;
	}

	static Sprite BlankSprite(string name)
	{
		var sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	static GameObject Child(Transform parent, string name)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent, false);
		return child;
	}
}
