/*
 * Toggle-style slow motion: when on, it sets Time.timeScale to slowDownTimeScale and switches the
 * player's and main camera's TimeScaleControllers to unscaled time. A press turns it on with at
 * least minActivationEnergy, and the next press turns it off. While it is on, Update drains energy
 * per real second, logs usage time and cancels at zero. The static instance points to the most
 * recently awakened gadget.
 */
using System.Collections.Generic;
using UnityEngine;

public class IrisGadget : Gadget {
    public static IrisGadget instance { get; private set; }

    public PlayerEntity playerEntity;
    public PlayerCharacterController playerCharacterController;

    public IrisGadgetLevelStats[] statsList;

    public bool isActivated { get; private set; }
    public float slowDownTimeScale = 0.3f;
    public float minActivationEnergy = 2f;

    protected override void Awake() {
        base.Awake();
        instance = this;
    }

    public override void Initialize(GameObject player) {
        base.Initialize(player);
        playerEntity = player.GetComponent<PlayerEntity>();
        playerCharacterController = player.GetComponent<PlayerCharacterController>();
    }

    void Update() {
        if (isActivated) {
            IrisGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<IrisGadgetLevelStats>(statsList, level);
            // Unscaled delta keeps the drain from being slowed by the timeScale this gadget sets;
            // at a 0.3 scale, scaled time would charge only 30 percent.
            playerEntity.energy -= stats.energyConsumptionRate * Time.unscaledDeltaTime;
            GameDataManager.gameData.gameStatistics.usageTime_IRIS += Time.unscaledDeltaTime;
            if (playerEntity.energy <= 0) {
                Cancel();
            }
        }
    }

    public override void OnActionButtonDown() {
        if (isActivated == false) {
            if (playerEntity.energy < minActivationEnergy) {
                PlayerPanelController.instance.DisplayEnergyInsufficientIndicatorForActivePlayer();
                return;
            }
            ToggleActive(true);
        } else {
            ToggleActive(false);
        }
    }

    public override void OnActionButtonPressed() {
    }

    public override void OnActionButtonUp() {
    }

    public override void Cancel() {
        if (isActivated) {
            ToggleActive(false);
        }
    }

    public void ToggleActive(bool isActivated) {
        this.isActivated = isActivated;
        ToggleSlowDown(isActivated);
        if (GameUIManager.instance != null && GameUIManager.instance.irisViewController != null) {
            GameUIManager.instance.irisViewController.ToggleActive(isActivated);
        }
    }

    public void ToggleSlowDown(bool slowDown) {
        var timeScaleControllers = new List<TimeScaleController>();
        if (playerCharacterController != null) {
            timeScaleControllers.Add(playerCharacterController.GetComponent<TimeScaleController>());
        }
        if (MainCameraController.instance != null) {
            timeScaleControllers.Add(MainCameraController.instance.GetComponent<TimeScaleController>());
        }
        if (slowDown) {
            // Set directly without remembering the previous scale, so deactivation restores 1
            // rather than any earlier value.
            Time.timeScale = slowDownTimeScale;
            for (int i = 0; i < timeScaleControllers.Count; i++) {
                timeScaleControllers[i].updateMode = TimeScaleController.UpdateMode.UnscaledTime;
            }
        } else {
            // Leaves the scale alone while the game is paused, so ending slow motion during a
            // pause does not unpause the game.
            if (GameManager.instance != null && !GameManager.instance.isPaused) {
                Time.timeScale = 1f;
            }
            for (int i = 0; i < timeScaleControllers.Count; i++) {
                timeScaleControllers[i].updateMode = TimeScaleController.UpdateMode.Normal;
            }
        }
    }
}
