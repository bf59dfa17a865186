/*
 * Drives the updates screen. It waits for GameBundleManager to finish initializing, downloads the
 * bundle dataset, and shows a loading or failed panel until the dataset exists. Once loaded it
 * fills the item list; the list's selection then updates the details panel, the incompatibility
 * notice and the Download button. Downloads go through the asset bundle dialog. When that dialog
 * reports completion or cancellation, the list, the current selection and the Download All button
 * are refreshed from the bundle flags, which may have changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameUpdatePanelController : MonoBehaviour {
    public enum UpdateLoadingState {
        Loading,
        Failed,
        Loaded
    }

    public AssetBundleDownloadPanelController assetBundleDownloadPanelController;
    public GameObject updateLoadingPanel;
    public GameObject updateLoadingProcessingPanel;
    public GameObject updateLoadingFailedPanel;
    public GameUpdateItemListController gameUpdateItemListController;
    public GameUpdateItemDetailsPanelController detailsPanelController;
    public GameObject incompatibleInfoPanel;
    public Button buttonDownload;
    public Button buttonDownloadAll;

    [TextArea]
    public string promptDownloadMessageFormat;
    [TextArea]
    public string promptDownloadAllMessageFormat;

    private UpdateLoadingState _updateLoadingState;
    /// <summary>
    /// Each state sets all three loading panels, so switching needs no reset; Loaded hides them
    /// all.
    /// </summary>
    public UpdateLoadingState updateLoadingState {
        get { return _updateLoadingState; }
        set {
            _updateLoadingState = value;

            if (_updateLoadingState == UpdateLoadingState.Loading) {
                updateLoadingPanel.SetActive(true);
                updateLoadingProcessingPanel.SetActive(true);
                updateLoadingFailedPanel.SetActive(false);
            }
            else if (_updateLoadingState == UpdateLoadingState.Failed) {
                updateLoadingPanel.SetActive(true);
                updateLoadingProcessingPanel.SetActive(false);
                updateLoadingFailedPanel.SetActive(true);
            }
            else if (_updateLoadingState == UpdateLoadingState.Loaded) {
                updateLoadingPanel.SetActive(false);
                updateLoadingProcessingPanel.SetActive(false);
                updateLoadingFailedPanel.SetActive(false);
            }
        }
    }


    private void Start() {
        gameUpdateItemListController.ListItemSelectedEvent += OnListItemSelected;
        assetBundleDownloadPanelController.DownloadCancelledEvent += OnUpdateDownloadCancelled;
        assetBundleDownloadPanelController.AllDownloadCompletedEvent += OnUpdateDownloadCompleted;


        // Both buttons start disabled; they are enabled only after the dataset loads and an item
        // is selected.
        buttonDownload.interactable = false;
        buttonDownloadAll.interactable = false;


        StartCoroutine(LoadUpdate());
    }



    private IEnumerator LoadUpdate() {
        updateLoadingState = UpdateLoadingState.Loading;

        while (GameBundleManager.instance.isInitializing) {
            yield return null;
        }

        // A null dataset after the download counts as failure; ReloadUpdate reruns this whole
        // coroutine.
        yield return StartCoroutine(GameBundleManager.instance.DownloadGameBundleDataset());

        if (GameBundleManager.downloadedGameBundleDataset == null) {
            updateLoadingState = UpdateLoadingState.Failed;
        } else {
            updateLoadingState = UpdateLoadingState.Loaded;
            OnUpdateLoaded();
        }
    }

    private void OnUpdateLoaded() {
        GameBundleInfo[] gameBundleInfoList = GameBundleManager.downloadedGameBundleDataset.bundleInfoList;
        gameUpdateItemListController.Initialize(gameBundleInfoList);

        ToggleButtonDownloadAll();
    }

    /// <summary>
    /// Download All is enabled when at least one bundle should download, whether or not it has a
    /// compatible download; DownloadAllUpdates applies that second filter.
    /// </summary>
    private void ToggleButtonDownloadAll() {
        GameBundleInfo[] gameBundleInfoList = GameBundleManager.downloadedGameBundleDataset.bundleInfoList;
        bool hasDownloadableUpdates = false;
        for (int i = 0; i < gameBundleInfoList.Length; i++) {
            if (gameBundleInfoList[i].shouldDownload) {
                hasDownloadableUpdates = true;
                break;
            }
        }

        buttonDownloadAll.interactable = hasDownloadableUpdates;
    }
    public void ReloadUpdate() {
        StartCoroutine(LoadUpdate());
    }

    public void DownloadSelectedUpdate() {
        GameBundleInfo selectedGameBundleInfo = detailsPanelController.selectedGameUpdateListItem.gameBundleInfo;
        // The format receives the title as {0} and the formatted size as {1}.
        string message = string.Format(promptDownloadMessageFormat, selectedGameBundleInfo.title, selectedGameBundleInfo.formattedSize);

        assetBundleDownloadPanelController.ShowWithPrompt(message, selectedGameBundleInfo);
    }

    public void DownloadAllUpdates() {
        List<GameBundleInfo> gameBundleInfoList = new List<GameBundleInfo>();

        long totalSize = 0;
        // Bundles come from the list items, and only those both needed and compatibly downloadable
        // are added and summed; e.g. sizes 30 and 20 give 50 bytes, passed as {0} through
        // BytesToString.
        for (int i = 0; i < gameUpdateItemListController.listItems.Count; i++) {
            GameBundleInfo gameBundleInfo = gameUpdateItemListController.listItems[i].gameBundleInfo;
            if (gameBundleInfo.shouldDownload && gameBundleInfo.hasCompatibleDownload) {
                gameBundleInfoList.Add(gameBundleInfo);
                totalSize += gameBundleInfo.size;
            }
        }

        string message = string.Format(promptDownloadAllMessageFormat, GameBundleUtility.BytesToString(totalSize));
        assetBundleDownloadPanelController.ShowWithPrompt(message, gameBundleInfoList.ToArray());
    }

    private void Refresh() {
        gameUpdateItemListController.UpdateList();
        // Reapplies the current selection so the details panel and Download button reflect flags
        // changed by the download.
        OnListItemSelected(gameUpdateItemListController.selectedListItem);
        ToggleButtonDownloadAll();
    }

    private void OnUpdateDownloadCompleted() {
        Refresh();
    }

    private void OnUpdateDownloadCancelled() {
        Refresh();
    }

    private void OnListItemSelected(GameUpdateListItem listItem) {
        detailsPanelController.UpdateDetails(listItem);
        // The incompatibility notice shows when the selected bundle cannot be used with the
        // current app.
        incompatibleInfoPanel.SetActive(!listItem.gameBundleInfo.isCompatibleWithCurrentApp);
        buttonDownload.interactable = listItem.gameBundleInfo.shouldDownload;
    }
}
