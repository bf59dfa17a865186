/*
 * Dash gadget: on button down it checks energy and asks the character controller to start a dash.
 * Only if a dash really began does it charge energy and turn on the effect, the sound and an
 * optional damage trigger. Update watches the controller's isDashing flag and tears the effect and
 * trigger down once the dash ends by itself, while releasing the button ends it early through
 * Cancel. Initialize must run first, since it fetches the player components and pushes the level's
 * dash duration and damage into them.
 */
using UnityEngine;

public class DashGadget : Gadget {
    public PlayerEntity ownerEntity;
    public PlayerCharacterController playerCharacterController;

    public bool dealDamage;
    public DamageTrigger damageTrigger;

    public ParticleSystem dashEffect;
    public AudioClip dashSound;

    public DashGadgetLevelStats[] statsList;

    public override void Initialize(GameObject player) {
        base.Initialize(player);
        ownerEntity = player.GetComponent<PlayerEntity>();
        playerCharacterController = player.GetComponent<PlayerCharacterController>();
        // Duration and damage are pushed into the controller and trigger only here;
        // OnActionButtonDown later re-reads the stats just for the energy cost.
        DashGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<DashGadgetLevelStats>(statsList, level);
        playerCharacterController.dashDuration = stats.dashDuration;
        if (dealDamage) {
            damageTrigger.ownerEntity = ownerEntity;
            damageTrigger.damage = stats.dashDamage;
        }
    }

    void Update() {
        if (playerCharacterController.isDashing == false) {
            if (dashEffect != null && dashEffect.isPlaying) {
                dashEffect.Stop();
            }
            if (dealDamage) {
                ToggleDamageTrigger(false);
            }
        }
    }

    public override void OnActionButtonDown() {
        DashGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<DashGadgetLevelStats>(statsList, level);
        if (ownerEntity.energy < stats.energyCost) {
            PlayerPanelController.instance.DisplayEnergyInsufficientIndicatorForActivePlayer();
            return;
        }
        playerCharacterController.StartDash();
        // StartDash may not begin a dash, so energy is charged and effects started only when
        // isDashing is true afterwards.
        if (playerCharacterController.isDashing) {
            OnDashStarted();
            ownerEntity.energy -= stats.energyCost;
            if (dashEffect != null) {
                dashEffect.Play();
            }
            AudioManager.PlaySoundOneShot(dashSound);
            if (dealDamage) {
                ToggleDamageTrigger(true);
            }
        }
    }

    protected virtual void OnDashStarted() {
    }

    public override void OnActionButtonPressed() {
    }

    public override void OnActionButtonUp() {
        Cancel();
    }

    public override void Cancel() {
        playerCharacterController.EndDash();
        if (dashEffect != null) {
            dashEffect.Stop();
        }
        if (dealDamage) {
            ToggleDamageTrigger(false);
        }
    }

    public void ToggleDamageTrigger(bool active) {
        // Comparing with activeInHierarchy skips redundant SetActive calls, which Update would
        // otherwise issue every frame while not dashing.
        if (damageTrigger.gameObject.activeInHierarchy != active) {
            damageTrigger.gameObject.SetActive(active);
        }
    }
}
