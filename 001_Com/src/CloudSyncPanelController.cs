/*
 * Shows a loading view on start, waits for any scene transition plus a fixed delay, then asks the
 * cloud sync controller for game data. When cloud data is present it is installed; when the cloud
 * has none, local data is loaded; either way the scene moves on to level selection. On failure the
 * failed state is shown, from which LoadGameData retries or CancelAndProceed continues with local
 * data.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CloudSyncPanelController : MonoBehaviour {
    public LoadingViewController loadingViewController;

    public float initialDelay = 1f;

    private IEnumerator Start() {
        loadingViewController.Show();
        loadingViewController.ChangeState(LoadingViewController.State.LoadingGameData);

        while(GameSceneManager.IsTransitioning()) {
            yield return null;
        }
        yield return new WaitForSeconds(initialDelay);

        // Subscribed just before the first load so its result is not missed; OnDestroy removes the
        // handler.
        GameDataCloudSyncManager.controller.GameDataLoadedEvent += OnGameDataLoaded;
        LoadGameData();
    }

    private void OnDestroy() {
        if (GameDataCloudSyncManager.controller != null) {
            GameDataCloudSyncManager.controller.GameDataLoadedEvent -= OnGameDataLoaded;
        }
    }

    public void LoadGameData() {
        loadingViewController.Show();
        loadingViewController.ChangeState(LoadingViewController.State.LoadingGameData);

        GameDataCloudSyncManager.controller.LoadGameData();
    }


    private void OnGameDataLoaded(bool result, GameData gameData) {
        if(result) {
            loadingViewController.ChangeState(LoadingViewController.State.Done);
            Debug.Log("Cloud save data existed: " + !(gameData == null));
            
            if(gameData != null) {
                GameDataManager.LoadGameData(gameData);
            } else {
                GameDataManager.Load();
            }

            Proceed();
        } else {
            loadingViewController.ChangeState(LoadingViewController.State.Failed);
        }
    }

    private void Proceed() {
        GameSceneManager.GoToScene("LevelSelection", false);
    }

    public void CancelAndProceed() {
        GameDataManager.Load();
        Proceed();
    }
}
