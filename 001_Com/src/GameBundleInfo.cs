using System;

/// <summary>
/// One downloadable bundle of the game bundle dataset; the fields are named as the JSON keys and
/// the other members are worked out from the cached bundles and the manifest.
/// </summary>
[Serializable]
public class GameBundleInfo
{
	public string name;
	public int id;
	public int version;
	public string min_app_version;
	public string title;
	public string description;
	public string whats_new;
	public long size;

	public string formattedSize
	{
		get { return GameBundleUtility.BytesToString(size); }
	}

	/// <summary>
	/// True when nothing is cached for this bundle or the cached version is older.
	/// </summary>
	public bool isNewVersion
	{
		get
		{
			var cachedBundleInfo = GameBundleManager.GetCachedBundleInfo(name);
			return cachedBundleInfo == null || cachedBundleInfo.version < version;
		}
	}

	public bool isCompatibleWithCurrentApp
	{
		get { return GameBundleManager.IsBundleCompatibleWithCurrentApp(this); }
	}

	public bool hasCompatibleDownload
	{
		get { return GameBundleManager.HasCompatibleDownload(name); }
	}

	/// <summary>
	/// A newer version that this app can use is on the server.
	/// </summary>
	public bool shouldDownload
	{
		get { return isCompatibleWithCurrentApp && isNewVersion; }
	}
}
