using System;

/// <summary>
/// The game server's list of bundles, read with JsonUtility; version is the app version the
/// content expects.
/// </summary>
[Serializable]
public class GameBundleDataset
{
	public string version;
	public GameBundleInfo[] bundleInfoList;

	public GameBundleInfo GetBundleInfo(string bundleName)
	{
		if (bundleInfoList == null)
			return null;

		return Array.Find(bundleInfoList, bundleInfo => bundleInfo.name == bundleName);
	}
}
