/*
 * Toggle-style barrier: a press turns it on if at least minActivationEnergy is held, and the next
 * press turns it off. While it is on, Update drains energy at the level's rate in unscaled time
 * and cancels at zero. The player is flagged invulnerable to the chosen layers while the barrier
 * object is shown with a short pop-in tween.
 */
using DG.Tweening;
using UnityEngine;

public class ForceBarrierGadget : Gadget {
    // can be activated to instantly become invulnerable while energy lasts.

    public PlayerEntity playerEntity;
    public Barrier barrier;
    //which layers are affected
    public LayerMask invulnerableObjectLayers;

    public ForceBarrierGadgetLevelStats[] statsList;

    private bool isActivated;

    public float minActivationEnergy = 2f;

    public override void Initialize(GameObject player) {
        base.Initialize(player);
        playerEntity = player.GetComponent<PlayerEntity>();
    }

    void Update() {
        if (isActivated) {
            ForceBarrierGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<ForceBarrierGadgetLevelStats>(statsList, level);
            // Unscaled time keeps the drain at real-time speed even when Time.timeScale is
            // lowered; for example, a rate of 1 drains 1 energy per real second.
            playerEntity.energy -= stats.energyConsumptionRate * Time.unscaledDeltaTime;
            if (playerEntity.energy <= 0) {
                Cancel();
            }
        }
    }

    public override void OnActionButtonDown() {
        if (isActivated == false) {
            // The threshold only gates switching on; once active, energy may run down to zero
            // before Cancel fires.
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
        barrier.gameObject.SetActive(isActivated);
        //just some very simple tweens of a bounce and restoring the barrier scale
        if (isActivated) {
            // DOComplete finishes any running tween first, so a quick re-toggle starts from final
            // values instead of half-played ones.
            barrier.transform.DOComplete();
            barrier.transform.DOScale(Vector3.zero, 0.1f).SetEase(Ease.OutBack).From();
            barrier.mainRenderer.material.DOComplete();
            barrier.mainRenderer.material.DOFloat(0.5f, "_ImpactPower", 0.1f).SetEase(Ease.Flash).SetLoops(2, LoopType.Yoyo);
        }
        playerEntity.invulnerable = isActivated;
        //only makes this layermask active when being activated
        if (isActivated) {
            playerEntity.invulnerableObjectLayers = invulnerableObjectLayers;
        } else {
            // Resets to the empty mask, so the player keeps no layer filter after the barrier is
            // off.
            playerEntity.invulnerableObjectLayers = 0;
        }
    }
}
