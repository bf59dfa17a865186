/*
 * Decides whether a level scene can load now, raising LevelSceneReadyToLoadEvent if so and
 * otherwise showing the asset bundle download panel with a prompt. Built-in levels and bundles
 * that are already usable are ready at once. Otherwise the controller subscribes to the panel's
 * accept and close events, and the close handler decides readiness from the panel's final state.
 * The controller persists across scenes and adds a download panel to the UI canvas after each
 * scene load that lacks one.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSceneLoadController : Singleton<LevelSceneLoadController>
{
	public AssetBundleDownloadPanelController assetBundleDownloadPanelControllerPrefab;

	[TextArea]
	public string promptManageBundleMessage;
	[TextArea]
	public string promptDownloadBundleMessageFormat;
	[TextArea]
	public string promptDownloadNewUpdateMessageFormat;

	public event System.Action LevelSceneReadyToLoadEvent;

	private LevelSceneLoadInfo levelSceneLoadInfo = null;
	private bool unableToLoadSceneOrDownloadBundle = false;

	private void Awake()
	{
		// A duplicate destroys itself, so only the persistent instance holds the sceneLoaded
		// subscription.
		if (Singleton<LevelSceneLoadController>.instance != null && Singleton<LevelSceneLoadController>.instance != this) {
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad (this.gameObject);

		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	private void OnDestroy()
	{
		// Only the kept instance subscribed in Awake, so only it unsubscribes.
		if (this == Singleton<LevelSceneLoadController>.instance) {
			SceneManager.sceneLoaded -= OnSceneLoaded;
		}
	}

	private void OnSceneLoaded (Scene scene, LoadSceneMode mode)
	{
		// The panel is created only when none exists and a GameUIManager is present to hold it.
		if (UIViewSingleton<AssetBundleDownloadPanelController>.instance == null && Singleton<GameUIManager>.instance != null) {
			AssetBundleDownloadPanelController panelController = Instantiate<AssetBundleDownloadPanelController>(assetBundleDownloadPanelControllerPrefab);
			Singleton<GameUIManager>.instance.AddToCanvas(panelController.transform);
		}
	}

	public void ProcessLevelSceneLoad(int level)
	{
		if (LevelInfoManager.IsLevelEnabledInBuild (level)) {
			// Local level.
			OnLevelSceneReadyToLoad();
			return;
		}

		levelSceneLoadInfo = GameBundleManager.GetLevelSceneLoadInfo (level);

		// A loaded bundle is enough unless the load info says a newer download is needed.
		if (levelSceneLoadInfo.state == LevelSceneLoadState.SceneLoaded ||
			(levelSceneLoadInfo.state == LevelSceneLoadState.BundleLoaded && !levelSceneLoadInfo.shouldDownloadSceneBundle)) {
			// Level scene is ready.
			OnLevelSceneReadyToLoad();
			return;
		}

		UIViewSingleton<AssetBundleDownloadPanelController>.instance.DownloadAcceptedEvent += OnAssetBundleDownloadAccepted;
		UIViewSingleton<AssetBundleDownloadPanelController>.instance.ViewClosedEvent += OnAssetBundleDownloadPanelClosed;

		unableToLoadSceneOrDownloadBundle = false;
		// With no downloadable bundle, a missing or outdated bundle cannot be fixed here, so the
		// panel asks the player to manage bundles instead.
		if (levelSceneLoadInfo.downloadedBundleInfo == null || !levelSceneLoadInfo.downloadedBundleInfo.shouldDownload) {
			if (levelSceneLoadInfo.state == LevelSceneLoadState.BundleNotLoaded || 
				levelSceneLoadInfo.state == LevelSceneLoadState.BundleOutdated) {
				// Need to download bundle but unable to.
				unableToLoadSceneOrDownloadBundle = true;
			}
		}

		if (unableToLoadSceneOrDownloadBundle) {
			UIViewSingleton<AssetBundleDownloadPanelController>.instance.ShowWithPrompt(promptManageBundleMessage);
		} else {
			string format = null;
			// A cached bundle with a newer version gets the update wording; anything else gets the
			// plain download wording. Both are filled with the bundle's formatted size.
			if (GameBundleManager.IsCached(levelSceneLoadInfo.downloadedBundleInfo.name) && levelSceneLoadInfo.downloadedBundleInfo.isNewVersion) {
				format = promptDownloadNewUpdateMessageFormat;
			} else {
				format = promptDownloadBundleMessageFormat;
			}
			string message = string.Format(format, levelSceneLoadInfo.downloadedBundleInfo.formattedSize);
			UIViewSingleton<AssetBundleDownloadPanelController>.instance.ShowWithPrompt(message, levelSceneLoadInfo.downloadedBundleInfo);
		}
	}

	private void OnAssetBundleDownloadAccepted()
	{
		UIViewSingleton<AssetBundleDownloadPanelController>.instance.DownloadAcceptedEvent -= OnAssetBundleDownloadAccepted;

		// Accepting the manage-bundles prompt goes to the GameUpdate scene, so the close handler
		// is removed and no ready event follows.
		if (unableToLoadSceneOrDownloadBundle) {
			UIViewSingleton<AssetBundleDownloadPanelController>.instance.ViewClosedEvent -= OnAssetBundleDownloadPanelClosed;
			GameSceneManager.GoToScene("GameUpdate", false);
		}
	}

	private void OnAssetBundleDownloadPanelClosed()
	{
		UIViewSingleton<AssetBundleDownloadPanelController>.instance.DownloadAcceptedEvent -= OnAssetBundleDownloadAccepted;
		UIViewSingleton<AssetBundleDownloadPanelController>.instance.ViewClosedEvent -= OnAssetBundleDownloadPanelClosed;

		bool levelSceneReadyToLoad = false;
		// State None means the panel closed without a download, and the level is ready only if its
		// scene or bundle was already loaded.
		if (UIViewSingleton<AssetBundleDownloadPanelController>.instance.currentState == AssetBundleDownloadPanelController.State.None) {
			if (levelSceneLoadInfo.state == LevelSceneLoadState.SceneLoaded || 
				levelSceneLoadInfo.state == LevelSceneLoadState.BundleLoaded) {
				levelSceneReadyToLoad = true;
			}
		}
		// A completed download is ready whatever the earlier load state was.
		if (UIViewSingleton<AssetBundleDownloadPanelController>.instance.currentState == AssetBundleDownloadPanelController.State.DownloadCompleted) {
			levelSceneReadyToLoad = true;
		}

		if (levelSceneReadyToLoad) {
			OnLevelSceneReadyToLoad();
		}
	}

	private void OnLevelSceneReadyToLoad()
	{
		if (LevelSceneReadyToLoadEvent != null) {
			LevelSceneReadyToLoadEvent();
		}
	}
}
