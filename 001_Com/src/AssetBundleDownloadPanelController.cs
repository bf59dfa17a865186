/*
 * Runs the download dialog for one or more game bundles as a small state machine, showing one
 * child panel per state. ShowWithPrompt keeps only bundles that have a compatible download, then
 * either prompts or shows the unavailable panel if none remain. Accepting downloads the bundles
 * one at a time through GameBundleManager. Its completed and failed events, subscribed only while
 * the view is active, either advance the index or switch to the failed state. Listeners learn of
 * acceptance, cancellation and completion of the whole list through the three events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AssetBundleDownloadPanelController : UIViewSingleton<AssetBundleDownloadPanelController> {
    public enum State {
        None,
        DownloadPrompt,
        DownloadUnavailable,
        Downloading,
        DownloadFailed,
        DownloadCompleted,
        DownloadCancelled
    }

    public event Action DownloadCancelledEvent;
    public event Action AllDownloadCompletedEvent;
    public event Action DownloadAcceptedEvent;

    public GameObject downloadPromptPanel;
    public GameObject downloadUnavailablePanel;
    public GameObject downloadingPanel;
    public GameObject downloadFailedPanel;
    public GameObject downloadCompletedPanel;
    public GameObject downloadCancelledPanel;
    public ProgressMeter downloadProgressMeter;
    public UnityEngine.UI.Text textPromptMessage;
    public UnityEngine.UI.Text textCurrentDownloadBundle;


    public State currentState { get; private set; }

    private int currentDownloadBundleInfoIndex;
    private List<GameBundleInfo> downloadBundleInfoList;
    /// <summary>
    /// Returns null when no list has been given or the index is outside it, instead of throwing.
    /// </summary>
    private GameBundleInfo currentDownloadBundleInfo {
        get {
            if (downloadBundleInfoList == null) {
                return null;
            }
            if (currentDownloadBundleInfoIndex < 0 || currentDownloadBundleInfoIndex >= downloadBundleInfoList.Count) {
                return null;
            }
            return downloadBundleInfoList[currentDownloadBundleInfoIndex];
        }
    }


    /// <summary>
    /// Progress is polled every frame, but only while in the Downloading state.
    /// </summary>
    private void Update() {
        if (currentState == State.Downloading) {
            downloadProgressMeter.progress = GameBundleManager.instance.currentDownloadProgress;
        }
    }

    protected override void ActivateView() {
        base.ActivateView();

        // Handlers are added on activation and removed on deactivation, so bundle events raised
        // while the dialog is inactive are not handled.
        GameBundleManager.instance.BundleDownloadCompletedEvent += OnDownloadCompleted;
        GameBundleManager.instance.BundleDownloadFailedEvent += OnDownloadFailed;
    }

    protected override void DeactivateView() {
        base.DeactivateView();

        GameBundleManager.instance.BundleDownloadCompletedEvent -= OnDownloadCompleted;
        GameBundleManager.instance.BundleDownloadFailedEvent -= OnDownloadFailed;
    }

    public void ShowWithPrompt(string message, params GameBundleInfo[] bundleInfoList) {
        // A fresh list and index on every call, so an earlier selection is dropped.
        downloadBundleInfoList = new List<GameBundleInfo>();
        currentDownloadBundleInfoIndex = 0;
        for (int i = 0; i < bundleInfoList.Length; i++) {
            // Bundles without a compatible download are skipped; e.g. three passed in, one of them
            // lacking a compatible download, leaves two to download.
            if (bundleInfoList[i].hasCompatibleDownload) {
                downloadBundleInfoList.Add(bundleInfoList[i]);
            }
        }

        if (downloadBundleInfoList.Count == 0) {
            ChangeState(State.DownloadUnavailable);
        } else {
            // The prompt text is set only when something can be downloaded.
            textPromptMessage.text = message;
            ChangeState(State.DownloadPrompt);
        }

        Show();
    }

    public void StartDownload() {
        if (downloadBundleInfoList == null || downloadBundleInfoList.Count == 0) {
            return;
        }

        ChangeState(State.Downloading);

        // Reset per bundle, so with several bundles the percentage restarts from 0 for each one
        // while the label names the bundle in progress.
        downloadProgressMeter.progress = 0;
        textCurrentDownloadBundle.text = currentDownloadBundleInfo.title;
        GameBundleManager.instance.StartDownloadBundle(currentDownloadBundleInfo);
    }

    public void DeclineDownload() {
        Close();
    }

    public void AcceptDownload() {
        if (DownloadAcceptedEvent != null) {
            DownloadAcceptedEvent();
        }

        StartDownload();
    }

    public void CancelDownload() {
        // The state leaves Downloading first, so completed or failed events raised while stopping
        // are ignored by the handlers' state checks.
        ChangeState(State.DownloadCancelled);

        GameBundleManager.instance.StopBundleDownload();

        Close();

        OnDownloadCancelled();
    }

    /// <summary>
    /// The index is kept, so a retry restarts at the bundle that failed and does not download
    /// finished ones again.
    /// </summary>
    public void RetryDownload() {
        StartDownload();
    }

    public void CompleteDownload() {
        Close();
    }

    /// <summary>
    /// Every panel is switched off first, so only the panel for the new state shows; State.None
    /// leaves them all hidden.
    /// </summary>
    private void ChangeState(State state) {
        currentState = state;

        downloadPromptPanel.SetActive(false);
        downloadUnavailablePanel.SetActive(false);
        downloadingPanel.SetActive(false);
        downloadFailedPanel.SetActive(false);
        downloadCompletedPanel.SetActive(false);
        downloadCancelledPanel.SetActive(false);

        switch (currentState) {
            case State.DownloadPrompt:
                downloadPromptPanel.SetActive(true);
                break;
            case State.DownloadUnavailable:
                downloadUnavailablePanel.SetActive(true);
                break;
            case State.Downloading:
                downloadingPanel.SetActive(true);
                break;
            case State.DownloadFailed:
                downloadFailedPanel.SetActive(true);
                break;
            case State.DownloadCompleted:
                downloadCompletedPanel.SetActive(true);
                break;
            case State.DownloadCancelled:
                downloadCancelledPanel.SetActive(true);
                break;
        }
    }

    private void OnDownloadCancelled() {
        if (DownloadCancelledEvent != null) {
            DownloadCancelledEvent();
        }
    }

    private void OnDownloadCompleted() {
        // Events arriving outside the Downloading state, e.g. after a cancel, are ignored.
        if (currentState != State.Downloading) {
            return;
        }

        // Advances until the last index; e.g. with two bundles, completion at index 0 starts index
        // 1, and completion at index 1 finishes all.
        if (currentDownloadBundleInfoIndex == downloadBundleInfoList.Count - 1) {
            OnAllDownloadCompleted();
        } else {
            currentDownloadBundleInfoIndex++;
            StartDownload();
        }
    }

    private void OnDownloadFailed() {
        if (currentState != State.Downloading) {
            return;
        }

        ChangeState(State.DownloadFailed);
    }

    private void OnAllDownloadCompleted() {
        ChangeState(State.DownloadCompleted);

        if (AllDownloadCompletedEvent != null) {
            AllDownloadCompletedEvent();
        }
    }
}
