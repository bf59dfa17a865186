/*
 * Hold-to-shield: while the button is held, the shield object is shown and slid each frame toward
 * a point in front of the player. It faces the lock-on target if there is one, or the player's
 * forward direction otherwise. Button down only reports insufficient energy; activation happens in
 * the held callback, and release cancels. While the shield is active, Update drains energy per
 * real second at the level's rate and cancels at zero.
 */
using UnityEngine;

public class YoyoShieldGadget : Gadget {
    public PlayerEntity playerEntity;
    public Transform yoyoShield;
    public YoyoShieldGadgetLevelStats[] statsList;

    private bool isActivated;
    public float minActivationEnergy = 2f;
    public Vector3 relativeShieldPositionOffset = new Vector3(0f, 0f, 0.85f);
    public float aimSpeed = 20;

    public override void Initialize(GameObject player) {
        base.Initialize(player);
        playerEntity = player.GetComponent<PlayerEntity>();
    }

    void Update() {
        if (isActivated) {
            YoyoShieldGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<YoyoShieldGadgetLevelStats>(statsList, level);
            playerEntity.energy -= stats.energyConsumptionRate * Time.unscaledDeltaTime;
            if (playerEntity.energy <= 0) {
                Cancel();
            }
        }
    }

    public override void OnActionButtonDown() {
        if (isActivated == false && playerEntity.energy < minActivationEnergy) {
            PlayerPanelController.instance.DisplayEnergyInsufficientIndicatorForActivePlayer();
            return;
        }
    }
    
    /// <summary>
    /// Called every frame the button is held. The first such frame with enough energy activates the
    /// shield, and later frames ease it by t = aimSpeed × unscaled delta, for example 20 × 1/60 ≈
    /// 0.33 of the remaining gap per frame.
    /// </summary>
    public override void OnActionButtonPressed() {
        if(isActivated == false) {
            if (playerEntity.energy < minActivationEnergy) {
                return;
            }
            //Start up and enable shield
            ToggleActive(true);
        } else {
            //smoothly move shield into its intended position
           UpdateShieldPosition(aimSpeed * Time.unscaledDeltaTime);
        }
    }

    public override void OnActionButtonUp() {
        Cancel();
    }

    public override void Cancel() {
        if(isActivated) {
            ToggleActive(false);
        }
    }

    public void ToggleActive(bool isActivated) {
        this.isActivated = isActivated;
        yoyoShield.gameObject.SetActive(isActivated);
        if(isActivated) {
            // A t of 1 snaps the shield straight to its target pose, so it does not slide in from
            // where it was last hidden.
            UpdateShieldPosition(1);
        }
    }

    //i run this function when input is constantly pressed to smoothly update shield position
    private void UpdateShieldPosition(float t) {
        Vector3 aimDirection = new Vector3();
        // LockOnController.instance must exist whenever the shield position is updated.
        if (LockOnController.instance.target != null) {
            aimDirection = LockOnController.instance.target.position - transform.position;
        } else {
            aimDirection = transform.forward;
        }
        // Rotates the local offset, (0, 0, 0.85) by default, from forward onto the aim direction,
        // placing the shield 0.85 units out along it.
        Quaternion directionRotation = Quaternion.FromToRotation(Vector3.forward, aimDirection);

        Vector3 shieldPosition = transform.position + directionRotation * relativeShieldPositionOffset;
        //updates the position with a lerp for smooth sliding
        yoyoShield.position = Vector3.Lerp(yoyoShield.position, shieldPosition, t);
        yoyoShield.rotation = Quaternion.Lerp(yoyoShield.rotation, Quaternion.LookRotation(aimDirection), t);
    }
}
