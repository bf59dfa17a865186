/*
 * Plays the scripted ending of the Hari Raya level as one coroutine. It turns off input, HUD and
 * camera control and marks the game won, then in order shows a dialog chosen by the green packet
 * count, moves the camera to a fixed point while switching to orthographic projection, stops the
 * door timers, brings up a lens flare while hiding the level, opens the ending panel, grants a
 * reward and loads level selection. Each step waits for the one before, so the order of the yields
 * sets the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ViewState = ViewController.ViewState;

public class HariRayaLevelEndingEvent : GameEventObject
{
    /// <summary>
    /// Dialog keys passed to the dialog panel; the completed one is used when every green packet in
    /// the level was collected.
    /// </summary>
    const string DialogHariRayaLevelEnding_Incomplete = "Dialog_HariRayaLevelEnding_Incomplete";
    const string DialogHariRayaLevelEnding_Completed = "Dialog_HariRayaLevelEnding_Completed";

    public Transform cameraTransitionPoint;

    public GameObject level;
    public LensFlare lensflare;

    public List<DoorOnOffCycleTimer> doorTimers;
    public GameObject fakeFogPlane;

    public GameObject[] objectsToBeActivated;

    public UIViewController endingPanelController;

    public Reward greenPacketReward;
    public Reward alternativeGreenPacketReward;
    public Reward standardReward;

    public float cameraTransitionDuration = 10f;
    public int orthographicSize = 5;
    public float lensflareTransitionDuration = 2f;

    public float endingPanelTransitionDelay = 5f;

    public override IEnumerator Play()
    {
        // Disable game processes
        GameUIManager.instance.ToggleHUDInteractability(false);
        VirtualPadController.instance.ToggleActive(false);
        PlayerCharactersManager.instance.selectedPlayer.playerCharacterController.canControl = false;
        PlayerPanelController.instance.ToggleActive(false);
        // The camera controller is turned off before its transform is tweened in TransitionCamera.
        MainCameraController.instance.enabled = false;
        GameManager.instance.WinGame(false);

        // Disable fog plane beneath the road
        fakeFogPlane.SetActive(false);

        // Show dialog
        yield return StartCoroutine(ShowDialog());

        // Transition camera
        yield return StartCoroutine(TransitionCamera());

        // Disable door timers
        DisableDoorTimers();
        foreach (GameObject o in objectsToBeActivated)
        {
            o.SetActive(true);
        }

        yield return new WaitForSeconds(endingPanelTransitionDelay);

        // Transition out level
        yield return StartCoroutine(TransitionOutLevel());

        // Show ending panel
        yield return StartCoroutine(ShowEndingPanel());

        // Give rewards
        yield return StartCoroutine(GiveRewards());

        // Go back to level selection
        GameSceneManager.GoToScene("LevelSelection", false);
    }

    IEnumerator ShowDialog()
    {
        bool isGreenPacketCollectionCompleted = RayaLevelManager.instance.collectedGreenPacketCount >= RayaLevelManager.instance.totalGreenPacketCount;
        string dialog = isGreenPacketCollectionCompleted ? DialogHariRayaLevelEnding_Completed : DialogHariRayaLevelEnding_Incomplete;

        GameUIManager.instance.dialogPanelController.Show(dialog);
        // If the dialog is not Ready right after Show, the coroutine waits for it to close;
        // otherwise it continues at once.
        if (GameUIManager.instance.dialogPanelController.viewState != ViewState.Ready)
        {
            yield return StartCoroutine(GameUIManager.instance.dialogPanelController.WaitForClosed());
        }
    }

    void DisableDoorTimers()
    {
        if (doorTimers == null || doorTimers.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < doorTimers.Count; i++)
        {
            doorTimers[i].enabled = false;
            // Each door is also forced shut, not just stopped.
            doorTimers[i].door.isOpened = false;
        }
    }

    IEnumerator TransitionCamera()
    {
        Transform cameraTransform = MainCameraController.instance.transform;
        Camera camera = Camera.main;
      
        Sequence sequence = DOTween.Sequence();

        /* 
         * Transition position and rotation to target location,
         * and projection to orthographic.
         */

        sequence.Insert(0f, cameraTransform.DOMove(cameraTransitionPoint.position, cameraTransitionDuration));
        sequence.Insert(0f, cameraTransform.DORotate(cameraTransitionPoint.eulerAngles, cameraTransitionDuration));
        // Move and rotate run in the sequence while the projection switch runs as a coroutine over
        // the same duration; the sequence wait follows, so both must finish.
        yield return StartCoroutine(CameraProjectionSwitcher.SwitchOrthographic(camera, (float)orthographicSize, cameraTransitionDuration, 1.9f));

        yield return sequence.WaitForCompletion();
    }

    IEnumerator TransitionOutLevel()
    {
        lensflare.gameObject.SetActive(true);

        // From() raises brightness from 0 to the flare's set value over
        // lensflareTransitionDuration; the level and player are hidden only once it finishes.
        yield return DOTween.To(() => lensflare.brightness, x => lensflare.brightness = x, 0f, lensflareTransitionDuration).From().WaitForCompletion();

        level.SetActive(false);
        PlayerCharactersManager.instance.selectedPlayer.gameObject.SetActive(false);
    }

    IEnumerator ShowEndingPanel()
    {
        endingPanelController.Show();

        // The flare is switched off once the panel starts transitioning, then the coroutine waits
        // for the panel to be Ready.
        while (endingPanelController.viewState != ViewState.Transitioning)
        {
            yield return null;
        }

        lensflare.gameObject.SetActive(false);

        while (endingPanelController.viewState != ViewState.Ready)
        {
            yield return null;
        }
    }

    IEnumerator GiveRewards()
    {
        /* 
         * If all Green Packets are collected, give a Green Packet
         * reward or an alternative reward if it has been collected.
         */

        Reward reward = standardReward;
        // With 10 of 10 packets and no green packet item owned, the green packet reward is given;
        // if owned, the alternative; any lower count gives the standard reward.
        if (RayaLevelManager.instance.collectedGreenPacketCount >= RayaLevelManager.instance.totalGreenPacketCount)
        {
            if (!GameDataManager.gameData.playerInventory.ContainsItem(greenPacketReward.id))
            {
                reward = greenPacketReward;
            }
            else
            {
                reward = alternativeGreenPacketReward;
            }
        }

        RewardManager.GiveReward(reward);
        RewardPanelController.instance.Show(reward);

        // Returns once the reward panel is Ready, after which Play changes scene straight away.
        while (RewardPanelController.instance.viewState != ViewState.Ready)
        {
            yield return null;
        }
    }
}
