/// <summary>
/// A bundle name and version, kept in XML lists of shipped and cached bundles.
/// </summary>
public class AssetBundleVersionInfo
{
	public string bundleName;
	public int version { get; set; }

	public AssetBundleVersionInfo()
	{
	}

	public AssetBundleVersionInfo(string bundleName, int version)
	{
		this.bundleName = bundleName;
		this.version = version;
	}
}
