using System.Collections.Generic;

/// <summary>
/// The bundles the app knows, read as XML from Resources: their ids, the scenes each serves, and
/// the lowest bundle version this app can use.
/// </summary>
public class CustomAssetBundleManifest
{
	public class AssetBundleEntry
	{
		public string name;
		public int id;
	}

	public class AssetBundleScenesInfo
	{
		public string bundleName;
		public List<string> scenes = new List<string>();
	}

	public class AssetBundleCompatibilityInfo
	{
		public string bundleName;
		public int version;
	}

	public List<AssetBundleEntry> assetBundles = new List<AssetBundleEntry>();
	public List<AssetBundleScenesInfo> assetBundleScenesInfoList = new List<AssetBundleScenesInfo>();
	public List<AssetBundleCompatibilityInfo> assetBundleCompatibilityInfoList = new List<AssetBundleCompatibilityInfo>();

	public AssetBundleCompatibilityInfo GetAssetBundleCompatibilityInfo(string bundleName)
	{
		return assetBundleCompatibilityInfoList.Find(info => info.bundleName == bundleName);
	}
}
