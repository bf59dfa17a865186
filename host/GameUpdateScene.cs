using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game bundles: the level scenes that the bundles of CustomAssetBundleManifest hold are out of
/// the build settings and are built once their bundle is loaded; the GameUpdate scene that lists the
/// server's bundles; Title's button to it and the panel that the game update event shows.
/// </summary>
public static class GameUpdateScene
{
	public static void Register()
	{
		foreach (var scene in GameBundleManager.LoadCustomAssetBundleManifest().assetBundleScenesInfoList.SelectMany(info => info.scenes))
		{
			EngineHost.buildScenes.Remove(scene);
			EngineHost.sceneBuilders.Remove(scene);
		}
		EngineHost.bundleSceneBuilder = LevelScene.Build;
		EngineHost.sceneBuilders["GameUpdate"] = Build;
		EngineHost.prefabs["GameEvents/ProceedGameUpdateEvent"] = Scenes.Prefab(go => {
			go.name = "ProceedGameUpdateEvent";
			go.AddComponent<ProceedGameUpdateEvent>();
		});
	}

	/// <summary>Title's button to the game update (its icon shows when a bundle can download) and the panel that points at it.</summary>
	public static void BuildTitlePart(Transform canvas)
	{
		var button = Scenes.Inactive("ButtonDownload", canvas);
		var icon = button.AddComponent<IconNotificationGameUpdate>();
		icon.icon = Scenes.Child(button.transform, "IconNew");
		icon.icon.AddComponent<Text>().text = "New";
		button.AddComponent<Button>().onClick.AddListener(() => GameSceneManager.GoToScene("GameUpdate"));
		button.SetActive(true);
		Scenes.BuildView<UIViewController>(canvas, "ProceedGameUpdatePanel", (panel, view) => {
			Scenes.Child(view, "ButtonLater").AddComponent<Button>().onClick.AddListener(panel.Close);
		});
	}

	/// <summary>
	/// The game update: the list of the server's bundles (title, size and an icon: download,
	/// unavailable, incompatible or installed), the selected one's details, its download and the
	/// download of all, the loading and failed states, and the download panel.
	/// </summary>
	static void Build()
	{
		var canvas = new GameObject("Canvas");
		var downloadPanel = Scenes.BuildAssetBundleDownloadPanel(canvas.transform);
		var root = Scenes.Inactive("GameUpdatePanel", canvas.transform);
		var panel = root.AddComponent<GameUpdatePanelController>();
		panel.assetBundleDownloadPanelController = downloadPanel;
		panel.promptDownloadMessageFormat = "Download {0} ({1})?";
		panel.promptDownloadAllMessageFormat = "Download all updates ({0})?";

		panel.updateLoadingPanel = Scenes.Child(root.transform, "UpdateLoading");
		panel.updateLoadingProcessingPanel = Label(panel.updateLoadingPanel.transform, "Processing", "Loading updates...");
		panel.updateLoadingFailedPanel = Label(panel.updateLoadingPanel.transform, "Failed", "Unable to load the updates.");
		Scenes.Child(panel.updateLoadingFailedPanel.transform, "ButtonReload").AddComponent<Button>().onClick.AddListener(panel.ReloadUpdate);

		var list = Scenes.Child(root.transform, "UpdateList").AddComponent<GameUpdateItemListController>();
		list.scroller = Scenes.Child(list.transform, "Scroller").AddComponent<ScrollRect>();
		list.itemContainer = Scenes.Child(list.scroller.transform, "Items").transform;
		list.listItemPrefab = Scenes.Prefab(go => {
			go.name = "Bundle";
			var item = go.AddComponent<GameUpdateListItem>();
			item.textName = Scenes.Child(go.transform, "TextName").AddComponent<Text>();
			item.textSize = Scenes.Child(go.transform, "TextSize").AddComponent<Text>();
			item.selectionHighlight = Scenes.Child(go.transform, "Selection").AddComponent<Image>();
			item.iconDownload = Label(go.transform, "IconDownload", "download", false);
			item.iconDownloadUnavailable = Label(go.transform, "IconDownloadUnavailable", "unavailable", false);
			item.iconIncompatible = Label(go.transform, "IconIncompatible", "incompatible", false);
			item.iconInstalled = Label(go.transform, "IconInstalled", "installed", false);
			item.canvasGroup = go.AddComponent<CanvasGroup>();
		}).GetComponent<GameUpdateListItem>();

		panel.gameUpdateItemListController = list;
		var details = Scenes.Child(root.transform, "Details").AddComponent<GameUpdateItemDetailsPanelController>();
		details.textTitle = Scenes.Child(details.transform, "TextTitle").AddComponent<Text>();
		details.textDescription = Scenes.Child(details.transform, "TextDescription").AddComponent<Text>();
		details.textWhatsNew = Scenes.Child(details.transform, "TextWhatsNew").AddComponent<Text>();
		panel.detailsPanelController = details;
		panel.incompatibleInfoPanel = Label(root.transform, "IncompatibleInfo", "This update needs a newer version of the game.", false);
		panel.buttonDownload = Scenes.Child(root.transform, "ButtonDownload").AddComponent<Button>();
		panel.buttonDownload.onClick.AddListener(panel.DownloadSelectedUpdate);
		panel.buttonDownloadAll = Scenes.Child(root.transform, "ButtonDownloadAll").AddComponent<Button>();
		panel.buttonDownloadAll.onClick.AddListener(panel.DownloadAllUpdates);
		Scenes.Child(root.transform, "ButtonBack").AddComponent<Button>().onClick.AddListener(() => GameSceneManager.GoToScene("Title"));
		root.SetActive(true);
	}

	static GameObject Label(Transform parent, string name, string text, bool active = true)
	{
		var go = Scenes.Child(parent, name);
		go.SetActive(active);
		go.AddComponent<Text>().text = text;
		return go;
	}
}
