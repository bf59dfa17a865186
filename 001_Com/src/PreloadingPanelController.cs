/*
 * Runs the startup checks that come between the game bundle dataset download and the Splash scene.
 * Awake subscribes to GameBundleManager's completed and failed events. On failure the user is
 * offered a retry, which restarts the download on the manager; declining starts the game. On
 * completion the app version is compared with the dataset version, an app store prompt may be
 * shown, and then any downloadable bundles are offered before StartGame loads Splash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreloadingPanelController : MonoBehaviour
{
    /// <summary>
    /// This PlayerPrefs flag reads false until CheckDownloadableBundles first runs and sets it, so
    /// the downloadable-bundle check is skipped on the first launch.
    /// </summary>
    private const string KeyShouldCheckDownloadableBundles = "ShouldCheckBundleUpdates";

    [TextArea]
    public string promptConnectionRetryMessage;

    [TextArea]
    public string promptGameUpdateMessage;

    [TextArea]
    public string promptDownloadUpdateMessageFormat;

    void Awake()
    {
        Singleton<GameBundleManager>.instance.GameBundleDatasetDownloadCompletedEvent += OnGameBundleDatasetDownloadCompleted;
        Singleton<GameBundleManager>.instance.GameBundleDatasetDownloadFailedEvent += OnGameBundleDatasetDownloadFailed;
    }

    void OnDestroy()
    {
        // The manager instance may already be null here, so it is checked first; unsubscribing
        // stops the manager from calling back into a destroyed panel.
        if (Singleton<GameBundleManager>.instance != null)
        {
            Singleton<GameBundleManager>.instance.GameBundleDatasetDownloadCompletedEvent -= OnGameBundleDatasetDownloadCompleted;
            Singleton<GameBundleManager>.instance.GameBundleDatasetDownloadFailedEvent -= OnGameBundleDatasetDownloadFailed;
        }
    }

    void OnGameBundleDatasetDownloadCompleted()
    {
        CheckGameUpdate();
    }

    void OnGameBundleDatasetDownloadFailed()
    {
        StartCoroutine(PromptToRetryDownloadGameBundleDataset());
    }

    IEnumerator PromptToRetryDownloadGameBundleDataset()
    {
        MessageBoxResult selectedResult = MessageBoxResult.None;
        // The callback only records the choice, and the decision waits until WaitForClosed
        // finishes; if the box closes without a Yes, selectedResult is not Yes and the game
        // starts.
        MessageBox.instance.Show(promptConnectionRetryMessage, MessageBoxButtons.YesNo, (result) =>
        {
            selectedResult = result;
        });

        yield return StartCoroutine(MessageBox.instance.WaitForClosed());

        if (selectedResult == MessageBoxResult.Yes)
        {
            // The download runs as a coroutine on the manager, not on this panel, and its result
            // comes back through the events subscribed in Awake.
            Singleton<GameBundleManager>.instance.StartCoroutine(Singleton<GameBundleManager>.instance.DownloadGameBundleDataset());
        }
        else
        {
            StartGame();
        }
    }

    /// <summary>
    /// Check if the downloadable game bundle dataset requires app update
    /// </summary>
    void CheckGameUpdate()
    {
        string appVersion = ApplicationInfo.version;
        string gameBundleVersion = GameBundleManager.downloadedGameBundleDataset.version;

        // A negative result is read as the app version being lower than the dataset's version, for
        // example app 1.2 against dataset 1.3, and in that case the update prompt is shown.
        if (GameBundleUtility.CompareVersion(appVersion, gameBundleVersion) < 0)
        {
            StartCoroutine(PromptForGameUpdate());
        }
        else
        {
            CheckDownloadableBundles();
        }
    }

    IEnumerator PromptForGameUpdate()
    {
        MessageBoxResult selectedResult = MessageBoxResult.None;
        MessageBox.instance.Show(promptGameUpdateMessage, MessageBoxButtons.YesNo, (result) =>
        {
            selectedResult = result;
        });

        yield return StartCoroutine(MessageBox.instance.WaitForClosed());

        if (selectedResult == MessageBoxResult.Yes)
        {
            ApplicationInfo.GoToAppStoreLink();
        }

        // This runs whether or not the user chose to update, so the bundle check still happens
        // after the store link is opened.
        CheckDownloadableBundles();
    }
    
    bool ShouldCheckDownloadableBundles()
    {
        return PlayerPrefsExtensions.Get<bool>(KeyShouldCheckDownloadableBundles, false);
    }
    
    void EnableCheckDownloadableBundles()
    {
        PlayerPrefsExtensions.Set(KeyShouldCheckDownloadableBundles, true);
    }
    
    void CheckDownloadableBundles()
    {
        // On the first launch the flag is off, so it is set and the game starts with the local
        // bundles; from the next launch on, the downloadable list is checked.
        if (!ShouldCheckDownloadableBundles())
        {
            EnableCheckDownloadableBundles();
            StartGame();
            return;
        }
        
        List<GameBundleInfo> downloadableBundleInfoList = GameBundleManager.GetDownloadableBundleInfo();

        if (downloadableBundleInfoList == null || downloadableBundleInfoList.Count == 0)
        {
            // No bundle need to download.
            // Start the game with bundles in StreamAssets folder and Cache.
            StartGame();
        }
        else
        {
            StartCoroutine(PromptToDownloadBundles(downloadableBundleInfoList));
        }
    }
    
    IEnumerator PromptToDownloadBundles(List<GameBundleInfo> downloadableBundleInfoList)
    {
        // Bundle sizes are added into a long; in the message format, {0} receives the download
        // size and {1} the free cache space.
        long totalSize = 0L;
        for (int i = 0; i < downloadableBundleInfoList.Count; i++)
        {
            totalSize += downloadableBundleInfoList[i].size;
        }

        string message = string.Format(promptDownloadUpdateMessageFormat, GameBundleUtility.BytesToString(totalSize), GameBundleUtility.BytesToString(Caching.spaceFree));

        UIViewSingleton<AssetBundleDownloadPanelController>.instance.ShowWithPrompt(message, downloadableBundleInfoList.ToArray());

        // The game starts once the download panel has closed, whatever happened while it was open.
        yield return StartCoroutine(UIViewSingleton<AssetBundleDownloadPanelController>.instance.WaitForClosed());

        StartGame();
    }
    
    void StartGame()
    {
        GameSceneManager.GoToScene("Splash", sync: false);
    }
}
