/*
 * Holds a level scene's load state and the bundle to download, and works out from them whether a
 * download is needed before the scene can load.
 */
using System;

[Serializable]
public class LevelSceneLoadInfo
{
	public LevelSceneLoadState state;

	/// <summary>
	/// Should download this bundle to load level scene.
	/// </summary>
	public GameBundleInfo downloadedBundleInfo;

	public bool shouldDownloadSceneBundle
	{
		get {
			if (state == LevelSceneLoadState.SceneLoaded) {
				return false;
			}
			// An outdated or unloaded bundle always needs a download. Other states follow the
			// bundle info and default to no download when it is absent.
			if (state == LevelSceneLoadState.BundleOutdated || state == LevelSceneLoadState.BundleNotLoaded) {
				return true;
			}
			if (downloadedBundleInfo != null) {
				return downloadedBundleInfo.shouldDownload;
			}
			return false;
		}
	}
}
