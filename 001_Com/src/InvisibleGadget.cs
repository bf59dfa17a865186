/*
 * Toggle-style invisibility: a press turns it on if at least minActivationEnergy is held, and the
 * next press turns it off. While it is on, Update drains energy at the level's rate in unscaled
 * time, adds to the usage statistic and cancels at zero. ToggleActive flags the player entity
 * invisible, switches every InvisibleRenderer under the player and shows the UI overlay when one
 * exists. Initialize must run first, since it caches the collider and renderers.
 */
using UnityEngine;

public class InvisibleGadget : Gadget {
    public PlayerEntity playerEntity;

    public InvisibleGadgetLevelStats[] statsList;

    public float minActivationEnergy = 2f;

    private bool isActivated;

    private Collider playerCollider;

    private InvisibleRenderer[] invisibleRenderers;

    public override void Initialize(GameObject player) {
        base.Initialize(player);
        playerEntity = player.GetComponent<PlayerEntity>();
        playerCollider = player.GetComponent<Collider>();
        // Collected once here, so renderers added under the player later are not switched.
        invisibleRenderers = player.GetComponentsInChildren<InvisibleRenderer>();
    }

    void Update() {
        if (isActivated) {
            InvisibleGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<InvisibleGadgetLevelStats>(statsList, level);
            playerEntity.energy -= stats.energyConsumptionRate * Time.unscaledDeltaTime;
            GameDataManager.gameData.gameStatistics.usageTime_Camofur += Time.unscaledDeltaTime;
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
        playerEntity.invisible = isActivated;
        if (isActivated == false) {
            //if it is no longer invisible, remove it from any platform connection
            MovingPlatformPassenger passenger = playerEntity.GetComponent<MovingPlatformPassenger>();
            if (passenger != null) {
                passenger.RemoveFromPlatform();
            }
            // Disabling and re-enabling the collider makes Unity register its overlaps anew, so
            // enter events can fire again for the now-visible player.
            playerCollider.enabled = false;
            playerCollider.enabled = true;
        }
        if (invisibleRenderers != null && invisibleRenderers.Length > 0) {
            for (int i = 0; i < invisibleRenderers.Length; i++) {
                invisibleRenderers[i].invisible = isActivated;
            }
        }
        if (GameUIManager.instance != null && GameUIManager.instance.invisibleViewController != null) {
            GameUIManager.instance.invisibleViewController.ToggleActive(isActivated);
        }
    }
}
