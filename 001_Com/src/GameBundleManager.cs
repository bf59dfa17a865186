/*
 * Loads scene asset bundles and reports what can be downloaded. At startup it reads a bundle
 * manifest and a version list of shipped bundles from Resources, plus a saved XML list of versions
 * already loaded. It then builds name lookups and loads each manifest bundle from Unity's cache or
 * StreamingAssets before fetching a JSON dataset that describes the server's bundles. State lives
 * mostly in static dictionaries and lists shared by all members, so the manifest must be loaded
 * before the lookups and bundle loading run. Bundle loads go through a single tracked WWW request,
 * and outcomes are raised as events.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Awake keeps only the first instance alive across scene loads; any later duplicate destroys its
/// own GameObject.
/// </summary>
public class GameBundleManager : Singleton<GameBundleManager>
{
    /// <summary>
    /// Subfolder of StreamingAssets that holds bundles shipped with the app; GetLocalAssetBundleUrl
    /// builds paths under it.
    /// </summary>
    const string LocalAssetBundleDirectory = "bundle";
    /// <summary>
    /// Written under Application.persistentDataPath and holds the version recorded for each bundle
    /// that has loaded successfully.
    /// </summary>
    const string CachedBundleInfoListFile = "CachedBundleInfoList.xml";
    const string LocalBundleInfoListInResources = "LocalBundleInfoList";
    const string CustomAssetBundleManifestInResources = "CustomAssetBundleManifest";

    /// <summary>
    /// When true, each finished request is treated as failed with probability downloadFailureRate,
    /// even if it actually succeeded.
    /// </summary>
    public bool simulateDownloadFailure;

    static CustomAssetBundleManifest customAssetBundleManifest;

    /// <summary>
    /// Maps an AssetBundle's own name to the loaded bundle; entries are added on each successful
    /// load and removed by UnloadBundle.
    /// </summary>
    static Dictionary<string, AssetBundle> bundleLookup = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Maps a scene name to the bundle that contains it, built from the manifest's scene lists.
    /// </summary>
    static Dictionary<string, string> sceneBundleLookup = new Dictionary<string, string>();
    /// <summary>
    /// Maps a bundle name to its numeric id; the id's string form is both the Caching key and the
    /// file name of a shipped bundle.
    /// </summary>
    static Dictionary<string, int> bundleIdLookup = new Dictionary<string, int>();

    /// <summary>
    /// Starts empty, so AddCachedBundleInfo works even when no saved file exists and the first save
    /// creates that file.
    /// </summary>
    static List<AssetBundleVersionInfo> cachedBundleInfoList = new List<AssetBundleVersionInfo>();
    static List<AssetBundleVersionInfo> localBundleInfoList = new List<AssetBundleVersionInfo>();

    static string CachedBundleInfoListFilePath
    {
        get { return Application.persistentDataPath + "/" + CachedBundleInfoListFile; }
    }

    Coroutine currentBundleDownloadCoroutine;
    /// <summary>
    /// Only one request is tracked at a time; starting a new bundle load disposes whatever request
    /// is stored here.
    /// </summary>
    WWW currentDownloadRequest;

    /// <summary>
    /// Compared against Random.value, so 0.7 makes about 70% of simulated attempts fail.
    /// </summary>
    public float downloadFailureRate = 0.7f;

    public event Action GameBundleDatasetDownloadCompletedEvent;
    public event Action GameBundleDatasetDownloadFailedEvent;
    public event Action BundleDownloadCompletedEvent;
    public event Action BundleDownloadFailedEvent;

    /// <summary>
    /// Stays null until DownloadGameBundleDataset succeeds; until then the dataset queries return
    /// null or false.
    /// </summary>
    public static GameBundleDataset downloadedGameBundleDataset
    {
        get;
        private set;
    }

    /// <summary>
    /// 下载进度，范围是[0-1]
    /// </summary>
    public float currentDownloadProgress
    {
        get 
        {
            // Also returns 0 right after a load finishes, because
            // LoadFromCacheOrDownloadSceneBundle sets the request back to null.
            if (currentDownloadRequest != null)
            {
                if (currentDownloadRequest.isDone)
                    return 1;
                else
                    return currentDownloadRequest.progress;
            }
            else
                return 0;
        }
    }


    public bool isInitializing
    {
        get;
        private set;
    }


    void Awake()
    {
        if (Singleton<GameBundleManager>.instance != null &&
            Singleton<GameBundleManager>.instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// Order matters: both lookups and LoadCachedBundles read customAssetBundleManifest, and bundle
    /// loading needs both version lists and bundleIdLookup to be filled first.
    /// </summary>
    IEnumerator Initialize()
    {
        isInitializing = true;
        LoadCustomAssetBundleManifest();

        LoadCachedBundleInfoList();
        LoadLocalBundleInfoList();

        SetUpSceneBundleLookup();
        SetUpBundleIdLookup();
        yield return StartCoroutine(LoadCachedBundles());

        // Runs only after every local or cached bundle has loaded; a failure here only raises the
        // failed event, and initialization still ends.
        yield return StartCoroutine(DownloadGameBundleDataset());
        isInitializing = false;
    }

    public IEnumerator DownloadGameBundleDataset()
    {
        // The using block disposes the request once the yield has resumed and the result has been
        // handled.
        using (WWW www = new WWW(GameServerAPI.GameBundleDatasetUrl))
        {
            yield return www;

            bool shouldDownloadFailed = false;
            if (simulateDownloadFailure)
                shouldDownloadFailed = UnityEngine.Random.value < downloadFailureRate;

            // www.error != null when error happens, e.g File not found.
            if (!string.IsNullOrEmpty(www.error) || shouldDownloadFailed)
            {
                Debug.LogWarning("Failed to download GameBundleDataset: " + www.error);
                OnGameBundleDatasetDownloadFailed();
            }
            else
            {
                string gameBundleDatasetText = www.text;
                downloadedGameBundleDataset = JsonUtility.FromJson<GameBundleDataset>(gameBundleDatasetText);
                Debug.Log("Downloaded GameBundleDataset.");
                OnGameBundleDatasetDownloadCompleted();
            }
        }
    }

    void OnGameBundleDatasetDownloadCompleted()
    {
        if (GameBundleDatasetDownloadCompletedEvent != null)
            GameBundleDatasetDownloadCompletedEvent();
    }

    void OnGameBundleDatasetDownloadFailed()
    {
        if (GameBundleDatasetDownloadFailedEvent != null)
            GameBundleDatasetDownloadFailedEvent();
    }


    #region GameBundleDataset

    /// <summary>
    /// Should utilize this function when displaying "Can Downlaod" indicator.
    /// </summary>
    public static bool HasDownloadableBundleInfo()
    {
        var downloadableList = GetDownloadableBundleInfo();
        if (downloadableList != null && downloadableList.Count > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Should utilize this function when preparing the bundle download list. 
    /// </summary>
    public static List<GameBundleInfo> GetDownloadableBundleInfo()
    {
        // Returns null rather than an empty list when there is no dataset or no bundle list;
        // HasDownloadableBundleInfo treats both cases as false.
        if (downloadedGameBundleDataset == null)
            return null;

        var bundleInfoList = downloadedGameBundleDataset.bundleInfoList;
        if (bundleInfoList == null)
            return null;

        var downloadableList = new List<GameBundleInfo>();
        for (int i = 0; i < bundleInfoList.Length; i++)
        {
            var bundleInfo = bundleInfoList[i];
            // Keeps only entries whose shouldDownload and hasCompatibleDownload are both true, in
            // dataset order.
            if (bundleInfo.shouldDownload && 
                bundleInfo.hasCompatibleDownload)
                downloadableList.Add(bundleInfo);
        }

        return downloadableList;
    }
    #endregion

    #region Serialized Data Helpers

    public static CustomAssetBundleManifest LoadCustomAssetBundleManifest()
    {
        customAssetBundleManifest = DataSerializer.DeserializeXmlInResources<CustomAssetBundleManifest>
            (CustomAssetBundleManifestInResources);

        // Falls back to a default-constructed manifest, so customAssetBundleManifest itself is
        // never null after this call.
        if (customAssetBundleManifest == null)
        {
            Debug.Log("CustomAssetBundleManifest not existed at: Resources/" + CustomAssetBundleManifestInResources);
            customAssetBundleManifest = new CustomAssetBundleManifest();
        }

        Debug.Log("Loaded CustomAssetBundleManifest.");

        return customAssetBundleManifest;
    }

    public static List<AssetBundleVersionInfo> LoadLocalBundleInfoList()
    {
        localBundleInfoList = DataSerializer.DeserializeXmlInResources<List<AssetBundleVersionInfo>>
            (LocalBundleInfoListInResources);
        if (localBundleInfoList == null)
        {
            Debug.Log("LocalBundleInfoList not existed at: Resources/" + LocalBundleInfoListInResources);
            localBundleInfoList = new List<AssetBundleVersionInfo>();
        }

        Debug.Log("Loaded LocalBundleInfoList.");

        return localBundleInfoList;
    }

    static List<AssetBundleVersionInfo> LoadCachedBundleInfoList()
    {
        // When the file is absent it returns null and leaves cachedBundleInfoList unchanged, which
        // is the empty list at startup.
        if (!File.Exists(CachedBundleInfoListFilePath))
        {
            Debug.Log("Not loaded CachedBundleInfoList, file not existed at " + CachedBundleInfoListFilePath);
            return null;
        }

        cachedBundleInfoList = DataSerializer.DeserializeXmlFromFile<List<AssetBundleVersionInfo>>
            (CachedBundleInfoListFilePath);
        
        // A null deserialization result is replaced with an empty list, so the add and save
        // helpers can keep working.
        if (cachedBundleInfoList == null)
            cachedBundleInfoList = new List<AssetBundleVersionInfo>();

        Debug.Log("Loaded CachedBundleInfoList.");

        return cachedBundleInfoList;
    }

    static void SaveCachedBundleInfoList()
    {
        if (cachedBundleInfoList == null)
            return;

        DataSerializer.SerializeXmlToFile(cachedBundleInfoList, CachedBundleInfoListFilePath);
        Debug.Log("Saved CachedBundleInfoList.");
    }

    static void AddCachedBundleInfo(string bundleName, int version)
    {
        if (cachedBundleInfoList == null)
            return;

        // Acts as an upsert: an entry ("a", 2) becomes ("a", 3) after a load at version 3, so the
        // list keeps one entry per name.
        var bundleInfo = GetCachedBundleInfo(bundleName);
        if (bundleInfo != null)
            bundleInfo.version = version;
        else
            cachedBundleInfoList.Add(new AssetBundleVersionInfo(bundleName, version));

        Debug.Log("Cached bundle info: " + bundleName + ", " + version);
    }

    public static AssetBundleVersionInfo GetCachedBundleInfo(string bundleName)
    {
        if (cachedBundleInfoList == null)
            return null;
        
        for (int i = 0; i < cachedBundleInfoList.Count; i++)
        {
            if (cachedBundleInfoList[i].bundleName == bundleName)
                return cachedBundleInfoList[i];
        }

        return null;
    }

    AssetBundleVersionInfo GetLocalBundleVersionInfo(string bundleName)
    {
        if (localBundleInfoList == null || localBundleInfoList.Count == 0)
            return null;
        
        for (int i = 0; i < localBundleInfoList.Count; i++)
        {
            if (localBundleInfoList[i].bundleName == bundleName)
                return localBundleInfoList[i];
        }

        return null;
    }
    #endregion

    #region Core Methods

    /// <summary>
    /// 加载已缓存的bundle
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadCachedBundles()
    {
        // Each manifest bundle uses the shipped version by default and switches to the cached
        // version when that is newer or when no shipped entry exists. For example, shipped 2 with
        // cached 3 gives 3, shipped 3 with cached 2 gives 3, and neither gives 0.
        var allAssetBundles = customAssetBundleManifest.assetBundles;
        for (int i = 0; i < allAssetBundles.Count; i++)
        {
            string bundleName = allAssetBundles[i].name;
            AssetBundleVersionInfo localBundleInfo = GetLocalBundleVersionInfo(bundleName);
            AssetBundleVersionInfo cachedBundelInfo = GetCachedBundleInfo(bundleName);

            int bundleVersion = 0;
            if (localBundleInfo != null)
                bundleVersion = localBundleInfo.version;

            if (cachedBundelInfo != null &&
                (localBundleInfo == null || cachedBundelInfo.version > localBundleInfo.version))
                bundleVersion = cachedBundelInfo.version;

            // The indexer throws if the name is absent, but bundleIdLookup is built from this same
            // assetBundles list, so every name here has an id.
            int bundleId = bundleIdLookup[bundleName];
            // The cache key is the id string, and the same string is passed as the URL, so a
            // cached hit is served from Unity's cache.
            if (Caching.IsVersionCached(bundleId.ToString(), bundleVersion))
            {
                // An outdated cached bundle is skipped entirely and does not fall back to the
                // shipped copy, so its scenes stay unloaded.
                if (IsCachedVersionOutdated(bundleName))
                {
                    Debug.LogWarning("Cached bundle outdated: " + bundleName + ", " + bundleVersion);
                }
                else
                {
                    string url = bundleId.ToString();
                    Debug.Log("Version cached. Load cached bundle: " + url);
                    // Bundles are loaded one after another, because each load reuses the single
                    // currentDownloadRequest.
                    yield return StartCoroutine(LoadFromCacheOrDownloadSceneBundle(url, bundleVersion));
                }
            }
            else if (localBundleInfo != null)
            {
                string url = GetLocalAssetBundleUrl(bundleId.ToString());
                Debug.Log("Load local bundle: " + url);
                yield return StartCoroutine(LoadFromCacheOrDownloadSceneBundle(url, localBundleInfo.version));
            }
        }
    }

    static void UnloadBundle(string bundleName)
    {
        AssetBundle bundle = null;
        if (bundleLookup.TryGetValue(bundleName, out bundle))
        {
            // Passing true also unloads objects that were already loaded from the bundle.
            bundle.Unload(true);
            bundleLookup.Remove(bundleName);

            Debug.Log("Unload bundle: " + bundleName);
        }
    }

    IEnumerator LoadFromCacheOrDownloadSceneBundle(string url, int version)
    {
        bool isDownloadCompleted = false;

        if (currentDownloadRequest != null)
            currentDownloadRequest.Dispose();

        // The version argument tells Unity which cached copy to use; when that version is not
        // cached, the bundle is fetched from url and stored under that version.
        currentDownloadRequest = WWW.LoadFromCacheOrDownload(url, version);
        yield return currentDownloadRequest;

        bool shouldDownloadFailed = false;
        if (simulateDownloadFailure)
            shouldDownloadFailed = UnityEngine.Random.value < downloadFailureRate;

        // www.error != null when error happens, e.g File not found.
        if (!string.IsNullOrEmpty(currentDownloadRequest.error) || shouldDownloadFailed)
        {
            Debug.LogWarning("Failed to load bundle: " + currentDownloadRequest.error);
            isDownloadCompleted = false;
        }
        else
        {
            var bundle = currentDownloadRequest.assetBundle;
            if (bundle != null)
            {
                Debug.Log("Loaded bundle: " + bundle.name + ", " + version);
                // The key is the bundle's own name rather than the URL, and GetSceneBundle finds
                // it through the names stored in sceneBundleLookup.
                bundleLookup[bundle.name] = bundle;
                // Records the requested version and writes the whole list to disk after each
                // successful load.
                AddCachedBundleInfo(bundle.name, version);
                SaveCachedBundleInfoList();
            }

            // Counts as completed even when assetBundle is null, so the completed event can fire
            // without anything being registered.
            isDownloadCompleted = true;
        }

        // Nulling the field makes currentDownloadProgress fall back to 0 and prevents a second
        // Dispose from StopBundleDownload.
        currentDownloadRequest.Dispose();
        currentDownloadRequest = null;

        if (isDownloadCompleted)
            OnBundleDownloadCompleted();
        else
            OnBundleDownloadFailed();
    }

    public void StartDownloadBundle(GameBundleInfo bundleInfo)
    {
        // Unloads any loaded copy first, so the new download can register under the same name. The
        // server URL comes from the bundle id.
        UnloadBundle(bundleInfo.name);
        StartDownloadBundle(GameServerAPI.GetAssetBunldeDownloadUrl(bundleInfo.id), bundleInfo.version);
    }

    public void StartDownloadBundle(string url, int version)
    {
        // The coroutine is stored so StopBundleDownload can stop it; a coroutine started earlier
        // is not stopped here.
        currentBundleDownloadCoroutine = StartCoroutine(LoadFromCacheOrDownloadSceneBundle(url, version));
    }

    public void StopBundleDownload()
    {
        // Stopping the coroutine means neither the completed nor the failed event fires for that
        // download.
        if (currentBundleDownloadCoroutine != null)
        {
            StopCoroutine(currentBundleDownloadCoroutine);
            currentBundleDownloadCoroutine = null;
        }

        if (currentDownloadRequest != null)
        {
            currentDownloadRequest.Dispose();
            currentDownloadRequest = null;
        }
    }

    void OnBundleDownloadCompleted()
    {
        if (BundleDownloadCompletedEvent != null)
            BundleDownloadCompletedEvent();
    }

    void OnBundleDownloadFailed()
    {
        if (BundleDownloadFailedEvent != null)
            BundleDownloadFailedEvent();
    }
    #endregion
    #region Helper methods

    static void SetUpSceneBundleLookup()
    {
        if (customAssetBundleManifest == null || customAssetBundleManifest.assetBundleScenesInfoList == null)
            return;

        // Rebuilt from scratch on each call; if a scene is listed under several bundles, the last
        // one listed wins.
        sceneBundleLookup = new Dictionary<string, string>();
        foreach (var bundleScensInfo in customAssetBundleManifest.assetBundleScenesInfoList)
        {
            if (bundleScensInfo.scenes == null || bundleScensInfo.scenes.Count == 0)
                continue;

            foreach (var scene in bundleScensInfo.scenes)
                sceneBundleLookup[scene] = bundleScensInfo.bundleName;
        }
    }

    public static void SetUpBundleIdLookup()
    {
        if (customAssetBundleManifest == null || customAssetBundleManifest.assetBundles == null)
            return;

        bundleIdLookup = new Dictionary<string, int>();
        foreach (var assetBundle in customAssetBundleManifest.assetBundles)
        {
            // A duplicate bundle name keeps the id of its last entry.
            bundleIdLookup[assetBundle.name] = assetBundle.id;
        }
    }

    public static int GetBundleId(string bundleName)
    {
        // -1 is returned only when bundleIdLookup is null; for an unknown name TryGetValue sets
        // bundleId to 0, so the result is 0.
        int bundleId = -1;
        if (bundleIdLookup != null)
            bundleIdLookup.TryGetValue(bundleName, out bundleId);

        return bundleId;
    }

    public static AssetBundle GetSceneBundle(string sceneName)
    {
        AssetBundle bundle = null;
        string bundleName = null;
        // Null when the scene maps to no bundle or when that bundle is not currently loaded.
        if (sceneBundleLookup.TryGetValue(sceneName, out bundleName))
            bundleLookup.TryGetValue(bundleName, out bundle);

        return bundle;
    }

    public static bool IsSceneBundleLoaded(string sceneName)
    {
        return GetSceneBundle(sceneName) != null;
    }

    public static bool IsBundleCompatibleWithCurrentApp(GameBundleInfo bundleInfo)
    {
        var appVersion = ApplicationInfo.version;
        // A non-negative CompareVersion result counts as the app being at or above the bundle's
        // min_app_version.
        return GameBundleUtility.CompareVersion(appVersion, bundleInfo.min_app_version) >= 0;
    }

    public static bool IsCached(string bundleName)
    {
        var bundleInfo = GetCachedBundleInfo(bundleName);
        if (bundleInfo == null)
            return false;

        // The indexer throws KeyNotFoundException when the name has no id in bundleIdLookup.
        return Caching.IsVersionCached(bundleIdLookup[bundleName].ToString(), bundleInfo.version);
    }

    public static bool IsCachedVersionOutdated(string bundleName)
    {
        // A bundle that is not cached is never reported as outdated.
        if (!IsCached(bundleName))
            return false;

        var cachedBundleInfo = GetCachedBundleInfo(bundleName);
        var assetBundleCompatibilityInfo = customAssetBundleManifest.GetAssetBundleCompatibilityInfo(bundleName);
        if (assetBundleCompatibilityInfo == null)
            return false;

        // For example, a cached version 2 against a required manifest version 3 is outdated, while
        // a cached version 3 is not.
        return cachedBundleInfo.version < assetBundleCompatibilityInfo.version;
    }

    public static bool HasCompatibleDownload(string bundleName)
    {
        if (downloadedGameBundleDataset == null)
            return false;
        
        var bundleInfo = downloadedGameBundleDataset.GetBundleInfo(bundleName);
        var assetBundleCompatibilityInfo = customAssetBundleManifest.GetAssetBundleCompatibilityInfo(bundleName);
        if (assetBundleCompatibilityInfo == null)
            return false;

        // Compatible when the server's version is at least the manifest's required version, for
        // example server 4 against required 3.
        return bundleInfo.version >= assetBundleCompatibilityInfo.version;
    }

    /// <summary>
    /// Checks in order: scene built into the app, then outdated cached bundle, then loaded bundle,
    /// otherwise not loaded.
    /// </summary>
    public static LevelSceneLoadState GetLevelSceneLoadState(int level)
    {
        if (LevelInfoManager.IsLevelEnabledInBuild(level))
            return LevelSceneLoadState.EnabledInBuild;

        var sceneName = LevelInfoManager.GetLevelSceneName(level);
        string bundleName = null;
        sceneBundleLookup.TryGetValue(sceneName, out bundleName);

        // Checked before the loaded check, so a loaded bundle whose cached version is outdated
        // still reports BundleOutdated.
        if (bundleName != null && IsCachedVersionOutdated(bundleName))
            return LevelSceneLoadState.BundleOutdated;

        var bundle = GetSceneBundle(sceneName);
        if (bundle != null)
            return LevelSceneLoadState.BundleLoaded;

        return LevelSceneLoadState.BundleNotLoaded;
    }

    public static LevelSceneLoadInfo GetLevelSceneLoadInfo(int level)
    {
        // The state is always set; downloadedBundleInfo is filled only when a dataset exists and
        // the scene maps to a bundle.
        LevelSceneLoadInfo levelSceneLoadInfo = new LevelSceneLoadInfo();
        levelSceneLoadInfo.state = GetLevelSceneLoadState(level);

        // Add downloaded bundle info.
        if (downloadedGameBundleDataset != null)
        {
            var sceneName = LevelInfoManager.GetLevelSceneName(level);
            string bundleName = null;
            sceneBundleLookup.TryGetValue(sceneName, out bundleName);
            if (bundleName != null)
                levelSceneLoadInfo.downloadedBundleInfo = downloadedGameBundleDataset.GetBundleInfo(bundleName);
        }

        return levelSceneLoadInfo;
    }

    static string GetStreamingAssetsUrl()
    {
        string streamingAssetsUrl = Application.streamingAssetsPath;
        if (Application.platform != RuntimePlatform.Android)
            streamingAssetsUrl = "file://" + streamingAssetsUrl;

        return streamingAssetsUrl;
    }

    static string GetLocalAssetBundleUrl(string assetBundleName)
    {
        // For example, bundle id 5 gives "<streaming assets url>/bundle/5".
        return string.Format("{0}/{1}/{2}", GetStreamingAssetsUrl(), LocalAssetBundleDirectory, assetBundleName);
    }
    #endregion
}
