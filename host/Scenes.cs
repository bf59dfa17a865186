/*
 * Tells EngineHost which method builds each scene by name, and builds each scene in code: manager
 * objects, a Canvas, and views whose controllers get their public fields and button listeners set.
 * The builders share a few helpers. Child parents a new object. BuildView makes an inactive root,
 * adds the controller, adds a hidden "View" child, runs the setup and then activates the root, so
 * the controller wakes with its fields already set. Prefab keeps templates under one inactive
 * holder that survives scene loads. Register must run before any scene is built, since the
 * builders are found only through the name table it fills.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

/// <summary>
/// What the scenes hold, as the editor would have set it up: the game's components and the
/// public fields the scenes give them.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Every scene name goes into the build list. The builders below are keyed by the same
		// names, so a name missing from AllScenes has no build index.
		EngineHost.buildScenes.AddRange(ProjectConstants.Scenes.AllScenes);
		// Whatever scene Program.FirstScene names is built as the preloading scene, with the
		// long-lived managers and services.
		EngineHost.sceneBuilders[Program.FirstScene] = BuildPreloading;
		EngineHost.sceneBuilders["Splash"] = BuildSplash;
		EngineHost.sceneBuilders["Title"] = BuildTitle;
		EngineHost.sceneBuilders["LevelSelection"] = BuildLevelSelection;
		EngineHost.sceneBuilders["OpeningMovie"] = () => new GameObject("OpeningMovie").AddComponent<OpeningMovieSceneController>();
		LevelScene.RegisterPrefabs();
		Economy.Register();
		LevelScene.RegisterModeScenes();
		OnlineScenes.Register();
		// Runs from level 1 to GetLevelTotal inclusive. Each level is mapped through
		// GetLevelSceneIndex to a name in AllScenes, and that name is bound to LevelScene.Build.
		// With a total of 3, three names are bound. If two levels map to the same name, the same
		// builder is simply set again.
		for (int level = 1; level <= LevelInfoManager.GetLevelTotal(); level++)
		{
			EngineHost.sceneBuilders[ProjectConstants.Scenes.AllScenes[LevelInfoManager.GetLevelSceneIndex(level)]] = LevelScene.Build;
		}
		GameUpdateScene.Register();
	}

	/// <summary>
	/// Serves both as the arena's unlock level and in its lock message, so the two always agree;
	/// with 5 the message reads "Clear level 5 to unlock the arena."
	/// </summary>
	public const int ArenaTargetLevel = 5;

	/// <summary>
	/// The title: the events played at the start, the game modes (story, and the arena that its
	/// target level unlocks), the story mode's view that opens level selection, the settings'
	/// language choice and the debug panel.
	/// </summary>
	static void BuildTitle()
	{
		new GameObject("GameEventManager").AddComponent<GameEventManager>();
		new GameObject("InitialGameEvents").AddComponent<InitialGameEventsController>();
		var canvas = new GameObject("Canvas");
		BuildMessageBox(canvas.transform);
		// One cron panel instance is shared by the game modes panel, the arena view and the online
		// title part.
		var cronPanel = BuildPlayerCronPanel(canvas.transform);
		Economy.BuildDailyRewardPanel(canvas.transform);
		Economy.BuildProceedStorePanel(canvas.transform);

		// The Play button's click does not load a level itself: it hands its LoadLevelOnClick to
		// CloudSync.Play.
		var storyView = BuildGameModeView(canvas.transform, GameMode.StoryMode, view => {
			var play = Child(view, "ButtonPlay").AddComponent<LoadLevelOnClick>();
			LocalizedText(play.transform, "TITLE_PLAY");
			play.gameObject.AddComponent<Button>().onClick.AddListener(() => CloudSync.Play(play));
		});
		var arenaView = LevelScene.BuildArenaModeView(canvas.transform, cronPanel);

		// Unlike the other views, this panel is marked ready and its view is switched on here, so
		// it is the one shown when the title opens. Its gameModeViews are story first, then arena.
		BuildView<GameModesPanelController>(canvas.transform, "GameModesPanel", (panel, view) => {
			panel.isViewReadyInitially = true;
			view.gameObject.SetActive(true);
			panel.cronPanelController = cronPanel;
			panel.gameModeViews = new[] { storyView, arenaView };
			var story = ScriptableObject.CreateInstance<GameModeData>();
			GameModeButton<GameModeButton>(view, "ButtonStoryMode", story);
			var arena = ScriptableObject.CreateInstance<GameModeData_ArenaMode>();
			arena.gameMode = GameMode.ArenaMode;
			arena.targetLevelToUnlock = ArenaTargetLevel;
			arena.lockMessage = "Clear level " + ArenaTargetLevel + " to unlock the arena.";
			GameModeButton<GameModeButton>(view, "ButtonArenaMode", arena);
			LevelScene.BuildHariRayaModeButton(view);
		});

		// The ButtonSettings that opens the panel is made on the canvas, not inside the view. That
		// keeps it visible while the settings view is hidden.
		BuildView<UIViewController>(canvas.transform, "SettingsPanel", (settings, view) => {
			var languages = view.gameObject.AddComponent<LanguageSelectionPanelController>();
			LocalizedText(Child(view, "TextLanguage").transform, "LANGUAGE_SELECT");
			foreach (var language in new[] { "English", "Malay" })
			{
				// selector is declared inside the loop body, so each listener passes its own
				// language's selector, not the last one made.
				var selector = Child(view, "Button" + language).AddComponent<LanguageSelector>();
				selector.language = language;
				selector.gameObject.AddComponent<Button>().onClick.AddListener(() => languages.SelectLangauge(selector));
			}
			Child(view, "ButtonClose").AddComponent<Button>().onClick.AddListener(settings.Close);
			var open = Child(canvas.transform, "ButtonSettings");
			LocalizedText(open.transform, "TITLE_SETTINGS");
			open.AddComponent<Button>().onClick.AddListener(settings.Show);
		});

		// Built with Child rather than BuildView, so the controller is added to an active object
		// and wakes at once, and no view field is set.
		var debug = Child(canvas.transform, "DebugPanel").AddComponent<DebugPanelController>();
		Child(debug.transform, "ButtonReset").AddComponent<Button>().onClick.AddListener(debug.Reset);
		Child(debug.transform, "ButtonUnlock").AddComponent<Button>().onClick.AddListener(debug.Unlock);
		GameUpdateScene.BuildTitlePart(canvas.transform);
		CloudSync.BuildTitlePart(canvas.transform);
		OnlineScenes.BuildTitle(canvas.transform, cronPanel);
		LevelScene.BuildTitleStory(canvas.transform);
	}

	static GameModeViewController BuildGameModeView(Transform parent, GameMode gameMode, Action<Transform> setup)
	{
		// The view's name comes from the enum, such as "StoryModeView". setup runs before
		// ButtonBack is added, so the setup's children come first under the view.
		return BuildView<GameModeViewController>(parent, gameMode + "View", (controller, view) => {
			controller.gameMode = gameMode;
			setup(view);
			Child(view, "ButtonBack").AddComponent<Button>().onClick.AddListener(controller.Back);
		});
	}

	public static void GameModeButton<T>(Transform parent, string name, GameModeData data) where T : GameModeButton
	{
		// The object is made inactive before AddComponent, so the button's Awake is delayed until
		// gameModeData and labelLock are set. The button's own onClick event is wired to its
		// OnClick.
		var go = Child(parent, name);
		go.SetActive(false);
		var button = go.AddComponent<T>();
		button.gameModeData = data;
		button.labelLock = Child(go.transform, "LabelLock");
		button.onClick.AddListener(button.OnClick);
		go.SetActive(true);
	}

	public static PlayerCronPanelController BuildPlayerCronPanel(Transform parent)
	{
		return BuildView<PlayerCronPanelController>(parent, "PlayerCronPanel", (panel, view) => {
			panel.textCronCount = Child(view, "TextCronCount").AddComponent<Text>();
		});
	}

	static void LocalizedText(Transform parent, string key)
	{
		// The child is always named "Text". The Text component is added before the localizer and
		// the key is set while inactive, so the localizer wakes with both in place.
		var text = Child(parent, "Text");
		text.SetActive(false);
		text.AddComponent<Text>();
		text.AddComponent<UITextLocalizer>().key = key;
		text.SetActive(true);
	}

	/// <summary>
	/// Level selection: the level list in pages with its items' locks and stars, the level info panel
	/// that starts a level, the controller that loads level scenes and the store event's panel.
	/// </summary>
	static void BuildLevelSelection()
	{
		new GameObject("GameEventManager").AddComponent<GameEventManager>();
		// Built only when no instance is registered yet, so visiting level selection again with
		// one in place adds no second controller.
		if (Singleton<LevelSceneLoadController>.instance == null)
		{
			var loader = Inactive("LevelSceneLoadController");
			var controller = loader.AddComponent<LevelSceneLoadController>();
			// The template download panel lives under an empty prefab object outside the scene and
			// survives scene loads. It is separate from the panel built on this scene's canvas
			// below.
			controller.assetBundleDownloadPanelControllerPrefab = BuildAssetBundleDownloadPanel(Prefab(holder => { }).transform);
			controller.promptManageBundleMessage = "This level is not downloaded. Go to the game update?";
			controller.promptDownloadBundleMessageFormat = "This level needs a download ({0}). Download now?";
			controller.promptDownloadNewUpdateMessageFormat = "An update of this level is available ({0}). Download now?";
			loader.SetActive(true);
		}

		var canvas = new GameObject("Canvas");
		BuildMessageBox(canvas.transform);
		BuildAssetBundleDownloadPanel(canvas.transform);
		Economy.BuildProceedStorePanel(canvas.transform);

		var infoPanel = BuildView<LevelInfoPanelController>(canvas.transform, "LevelInfoPanel", (panel, view) => {
			panel.textLevel = Child(view, "TextLevel").AddComponent<Text>();
			panel.descriptionPanelScroller = Child(view, "Description").AddComponent<ScrollRect>();
			Child(view, "ButtonStart").AddComponent<Button>().onClick.AddListener(panel.StartLevel);
			Child(view, "ButtonClose").AddComponent<Button>().onClick.AddListener(panel.Close);
		});

		// The selection panel stays inactive until the end of this method, so the list and panel
		// controllers wake with every field set. Both controllers sit on this same object.
		var selection = Inactive("LevelSelectionPanel", canvas.transform);
		var list = selection.AddComponent<LevelListController>();
		// The item template is built under the prefab holder, and only its LevelListItem is kept.
		// Stars are Star1 to Star3 in order, and both star sprites are blank 8 by 8 sprites.
		list.listItemPrefab = Prefab(item => {
			item.name = "Level";
			var listItem = item.AddComponent<LevelListItem>();
			listItem.textLevel = Child(item.transform, "TextLevel").AddComponent<Text>();
			listItem.selectionIndicator = Child(item.transform, "Selection");
			listItem.lockIndicator = Child(item.transform, "Lock");
			listItem.stars = new[] { 1, 2, 3 }.Select(i => Child(item.transform, "Star" + i).AddComponent<Image>()).ToArray();
			listItem.starSprite_Filled = BlankSprite("StarFilled");
			listItem.starSprite_Empty = BlankSprite("StarEmpty");
		}).GetComponent<LevelListItem>();
		list.listItemPagePrefab = Prefab(page => page.name = "Page").transform;
		list.pageBulletPrefab = Prefab(bullet => bullet.name = "PageBullet").transform;
		// Pages are placed under the scroll snap's own transform, while the page bullets sit
		// beside it under the selection panel.
		list.scroller = Child(selection.transform, "Scroller").AddComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>();
		list.listItemPageContainer = Child(list.scroller.transform, "Pages").transform;
		list.pageBulletContainer = Child(selection.transform, "PageBullets").transform;
		// The page asked for is CurrentPage minus or plus one. This method clamps nothing, so on
		// the first page the previous button asks for page -1.
		Child(selection.transform, "ButtonPreviousPage").AddComponent<Button>().onClick.AddListener(() => list.scroller.GoToScreen(list.scroller.CurrentPage - 1));
		Child(selection.transform, "ButtonNextPage").AddComponent<Button>().onClick.AddListener(() => list.scroller.GoToScreen(list.scroller.CurrentPage + 1));
		var controllerOfPanel = selection.AddComponent<LevelSelectionPanelController>();
		controllerOfPanel.levelListController = list;
		controllerOfPanel.levelInfoPanelController = infoPanel;
		var back = Child(selection.transform, "ButtonBack").AddComponent<LoadLevelOnClick>();
		// The Title index is looked up when the button is clicked. IndexOf gives -1 if "Title" is
		// not in AllScenes.
		back.gameObject.AddComponent<Button>().onClick.AddListener(() => back.LoadLevel(ProjectConstants.Scenes.AllScenes.ToList().IndexOf("Title")));
		selection.SetActive(true);
	}

	/// <summary>
	/// A prefab as the editor keeps it: an object out of the scenes, kept across scene changes, that
	/// Instantiate copies.
	/// </summary>
	public static GameObject Prefab(Action<GameObject> setup)
	{
		// The holder is made once, lazily, and kept in a static field. It stays inactive, so no
		// prefab's components wake. DontDestroyOnLoad keeps it across scene loads, so later
		// builders reuse it.
		if (prefabHolder == null)
		{
			prefabHolder = Inactive("Prefabs");
			Object.DontDestroyOnLoad(prefabHolder);
		}
		// Every prefab starts out named "Prefab"; setup may rename it, as the level list's item
		// and page templates do.
		var prefab = Child(prefabHolder.transform, "Prefab");
		setup(prefab);
		return prefab;
	}

	static GameObject prefabHolder;

	/// <summary>
	/// The object starts inactive, so components added to it wait until SetActive(true). Without a
	/// parent it becomes a scene root.
	/// </summary>
	public static GameObject Inactive(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// Builds the first scene: the managers and services first, then a canvas with the message box,
	/// a download panel and the preloading panel.
	/// </summary>
	static void BuildPreloading()
	{
		new GameObject("GameBundleManager").AddComponent<GameBundleManager>();
		new GameObject("GameDataManager").AddComponent<GameDataManager>();
		CloudSync.BuildManager();
		new GameObject("LocalizationSettings").AddComponent<LocalizationSettingsInitializer>();
		Economy.BuildServices();
		OnlineScenes.BuildServices();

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
		// Inactive while the splash image, the two blank image infos and the next scene are set,
		// then activated so the controller wakes with them.
		splash.SetActive(false);
		var controller = splash.AddComponent<SplashImagePanelController>();
		controller.splashImage = image;
		controller.imageInfoList = new[] {
			new SplashImageInfo { sprite = BlankSprite("Logo") },
			new SplashImageInfo { sprite = BlankSprite("Title") },
		};
		// The next scene is given by name, whereas the level selection back button passes a build
		// index.
		controller.nextSceneName = "Title";
		splash.SetActive(true);
	}

	/// <summary>
	/// A view controller with its hidden view, its fields set before it wakes up, as in a scene.
	/// </summary>
	public static T BuildView<T>(Transform parent, string name, Action<T, Transform> setup) where T : ViewController
	{
		// The controller is added while the root is inactive. The "View" child is also set
		// inactive, so activating the root at the end wakes the controller but leaves the view
		// hidden. Only a setup that activates the view, as the title's GameModesPanel does, shows
		// it at once.
		var root = Child(parent, name);
		root.SetActive(false);
		var controller = root.AddComponent<T>();
		var view = Child(root.transform, "View");
		view.SetActive(false);
		controller.view = view.transform;
		// setup sees both the controller and its view, and may add children and wire the
		// controller's methods before it wakes.
		setup(controller, view.transform);
		root.SetActive(true);
		return controller;
	}

	/// <summary>The Facebook log-in panel that a screen waits for: its text and ButtonLogin.</summary>
	public static FacebookLoginPanelController BuildLoginPanel(Transform parent, string text)
	{
		return BuildView<FacebookLoginPanelController>(parent, "FacebookLoginPanel", (login, view) => {
			Text(view, "TextLogin", text);
			login.loginButton = Child(view, "ButtonLogin").AddComponent<Button>();
		});
	}

	/// <summary>A loading view: its progress, and its loading, completed and failed panels (with their texts).</summary>
	public static LoadingViewController BuildLoadingView(Transform parent, string loadingText, string failedText)
	{
		return BuildView<LoadingViewController>(parent, "LoadingView", (loading, view) => {
			// The loading, completed and failed panels are plain active children of the hidden
			// view. Only the loading and failed panels get a text.
			loading.textProgress = Child(view, "TextProgress").AddComponent<Text>();
			loading.progressMeter = Child(view, "Meter").AddComponent<ValueMeter>();
			loading.loadingPanel = Child(view, "Loading");
			Text(loading.loadingPanel.transform, "Text", loadingText);
			loading.completedPanel = Child(view, "Completed");
			loading.failedPanel = Child(view, "Failed");
			Text(loading.failedPanel.transform, "Text", failedText);
		});
	}

	public static MessageBox BuildMessageBox(Transform parent)
	{
		return BuildView<MessageBox>(parent, "MessageBox", (box, view) => {
			box.textMessage = Child(view, "TextMessage").AddComponent<Text>();
			// Three button groups, one per kind of box. Each button calls the matching Select
			// method on this box.
			box.buttonsOk = ButtonGroup(view, "ButtonsOk", ("ButtonOk", box.SelectOk));
			box.buttonsYesNo = ButtonGroup(view, "ButtonsYesNo", ("ButtonYes", box.SelectYes), ("ButtonNo", box.SelectNo));
			box.buttonsConfirm = ButtonGroup(view, "ButtonsConfirm", ("ButtonConfirm", box.SelectConfirm));
		});
	}

	public static AssetBundleDownloadPanelController BuildAssetBundleDownloadPanel(Transform parent)
	{
		// Six state panels sit under the view. Both the prompt and the unavailable panel offer
		// accept and decline, the failed panel offers retry or cancel, and the completed panel
		// offers done.
		return BuildView<AssetBundleDownloadPanelController>(parent, "AssetBundleDownloadPanel", (panel, view) => {
			panel.downloadPromptPanel = Child(view, "DownloadPrompt");
			panel.downloadUnavailablePanel = Child(view, "DownloadUnavailable");
			panel.downloadingPanel = Child(view, "Downloading");
			panel.downloadFailedPanel = Child(view, "DownloadFailed");
			panel.downloadCompletedPanel = Child(view, "DownloadCompleted");
			panel.downloadCancelledPanel = Child(view, "DownloadCancelled");
			panel.textPromptMessage = Child(panel.downloadPromptPanel.transform, "TextPrompt").AddComponent<Text>();
			panel.textCurrentDownloadBundle = Child(panel.downloadingPanel.transform, "TextBundle").AddComponent<Text>();
			var meter = Child(panel.downloadingPanel.transform, "ProgressMeter");
			// The progress meter has its own text and value meter, nested under the downloading
			// panel.
			panel.downloadProgressMeter = meter.AddComponent<ProgressMeter>();
			panel.downloadProgressMeter.textProgress = Child(meter.transform, "TextProgress").AddComponent<Text>();
			panel.downloadProgressMeter.progressMeter = Child(meter.transform, "Meter").AddComponent<ValueMeter>();
			Text(panel.downloadUnavailablePanel.transform, "Text", "The download is not available now. Go to the game update?");
			Text(panel.downloadFailedPanel.transform, "Text", "The download failed.");
			ButtonGroup(panel.downloadPromptPanel.transform, "Buttons", ("ButtonAccept", panel.AcceptDownload), ("ButtonDecline", panel.DeclineDownload));
			ButtonGroup(panel.downloadUnavailablePanel.transform, "Buttons", ("ButtonAccept", panel.AcceptDownload), ("ButtonDecline", panel.DeclineDownload));
			ButtonGroup(panel.downloadingPanel.transform, "Buttons", ("ButtonCancel", panel.CancelDownload));
			ButtonGroup(panel.downloadFailedPanel.transform, "Buttons", ("ButtonRetry", panel.RetryDownload), ("ButtonCancel", panel.CancelDownload));
			ButtonGroup(panel.downloadCompletedPanel.transform, "Buttons", ("ButtonDone", panel.CompleteDownload));
		});
	}

	/// <summary>
	/// Each tuple names a button and the Action its click runs. With no tuples, an empty group
	/// object is still made.
	/// </summary>
	public static GameObject ButtonGroup(Transform parent, string name, params (string name, Action onClick)[] buttons)
	{
		var group = Child(parent, name);
		foreach (var (buttonName, onClick) in buttons)
		{
			var button = Child(group.transform, buttonName).AddComponent<Button>();
			// AddListener takes a UnityAction, and a System.Action does not convert to it, so each
			// Action is wrapped in a lambda.
			button.onClick.AddListener(() => onClick());
		}
		return group;
	}

	public static Sprite BlankSprite(string name)
	{
		// Each call makes a new 8 by 8 texture with its default pixels, with the pivot at the
		// bottom-left corner.
		var sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	/// <summary>A child with a text that shows the given words.</summary>
	public static Text Text(Transform parent, string name, string text)
	{
		var label = Child(parent, name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	public static GameObject Child(Transform parent, string name)
	{
		var child = new GameObject(name);
		// SetParent with false keeps the new object's local position, rotation and scale at their
		// defaults under the parent, instead of keeping its world placement.
		child.transform.SetParent(parent, false);
		return child;
	}
}
