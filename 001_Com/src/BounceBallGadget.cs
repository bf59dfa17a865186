/*
 * Lets a player aim and fire a bouncing ball. Pressing the action button checks energy, grounding
 * and interaction state. Holding it past a short delay shows the predicted bounce path, stops
 * movement, slows turning and pushes the camera forward. Releasing it spends energy and spawns the
 * ball. The canShoot flag carries state across the three input callbacks, and Cancel undoes
 * everything aiming changed. The path is traced by recursive raycasts that reflect off surfaces up
 * to the ball's bounce limit, using the stats for the gadget's current level.
 */
using System.Collections.Generic;
using UnityEngine;

public class BounceBallGadget : Gadget
{
    public PlayerEntity ownerEntity;
    public PlayerCharacterController playerCharacterController;
    public PlayerActionController playerActionController;
    public PlayerAnimatorController_Ali playerAnimatorController;
    public TrajectoryLine trajectoryLine;
    public Transform firingPoint;
    public GameObject chargeEffect;
    public Transform fireEffectPrefab;
    public Vector3 firingEffectOffset;
    public BounceBallGadgetLevelStats[] statsList;
    public float raycastDistance = 100;
    public float buttonHoldDownDurationToStartAiming = 0.2f;
    public float playerFaceRotationSpeedMultiplierWhileAiming = 0.1f;
    public float cameraLookForwardDistance = 3;
    public float cameraLookAheadSpeed = 10;
    
    /// <summary>
    /// Set on button down when the shot is allowed and cleared by Cancel; the hold, release and
    /// cancel callbacks all check it first.
    /// </summary>
    bool canShoot;
    /// <summary>
    /// Real time of the press, so the aiming delay is unaffected by the game's time scale.
    /// </summary>
    float buttonDownTime;
    /// <summary>
    /// Face rotation speed saved on a permitted press so Cancel can restore it after aiming slows
    /// it; null when nothing is saved.
    /// </summary>
    float? originalPlayerFaceRotationSpeed;
    /// <summary>
    /// Reused point buffer for the trajectory line, cleared each frame instead of reallocated.
    /// </summary>
    List<Vector3> linePoints = new List<Vector3>();

    // ====================================================================================
    // Init

    public override void Initialize(GameObject player)
    {
        base.Initialize(player);
        ownerEntity = player.GetComponent<PlayerEntity>();
        playerCharacterController = player.GetComponent<PlayerCharacterController>();
        playerActionController = player.GetComponent<PlayerActionController>();
        // The cast gives null if the controller is not a PlayerAnimatorController_Ali;
        // OnActionButtonUp relies on it being set.
        playerAnimatorController = playerCharacterController.playerAnimatorController as PlayerAnimatorController_Ali;
    }

    // ====================================================================================
    // Input Events

    public override void OnActionButtonDown()
    {
        // Stats are looked up for the current level on each press, so a level change applies from
        // the next shot.
        BounceBallGadgetLevelStats currentStats = LevelStatsUtility.GetCurrentStats<BounceBallGadgetLevelStats>(statsList, level);
        BounceBall bullet = currentStats.bounceBallPrefab;

        canShoot = true;
        // The checks run in order, and only the energy failure shows feedback; being airborne or
        // in an interaction blocks the shot silently.
        if (ownerEntity.energy < bullet.energyCost)
        {
            Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer();
            canShoot = false;
        }
        else if (!playerCharacterController.isGrounded)
        {
            canShoot = false;
        }
        else if (playerActionController.HasInteraction())
        {
            canShoot = false;
        }

        // Only a permitted press starts the hold timer and saves the rotation speed.
        if (canShoot)
        {
            buttonDownTime = Time.realtimeSinceStartup;
            originalPlayerFaceRotationSpeed = playerCharacterController.faceRotationSpeed;
        }
    }

    public override void OnActionButtonPressed()
    {
        if (!canShoot)
        {
            return;
        }

        // Leaving the ground or starting an interaction mid-hold cancels the shot, so a later
        // release fires nothing.
        if (!playerCharacterController.isGrounded)
        {
            Cancel();
            return;
        }

        if (playerActionController.HasInteraction())
        {
            Cancel();
            return;
        }

        // show projectile path
        if (Time.realtimeSinceStartup - buttonDownTime > buttonHoldDownDurationToStartAiming)
        {
            // With the 0.2 s default, a tap released within 0.2 s fires without the line ever
            // showing or rotation slowing.
            trajectoryLine.gameObject.SetActive(true);
            chargeEffect.SetActive(true);
            playerCharacterController.canMove = false;
            // Scales the saved speed rather than the current one, so repeating this every frame
            // does not keep shrinking it; with defaults turning drops to a tenth.
            playerCharacterController.faceRotationSpeed = originalPlayerFaceRotationSpeed.Value * playerFaceRotationSpeedMultiplierWhileAiming;            
            // The per-frame lerp eases the camera offset toward a point cameraLookForwardDistance
            // ahead; at speed 10 and a 1/60 s frame each call closes about a sixth of the
            // remaining gap.
            Singleton<MainCameraController>.instance.targetOffset = Vector3.Lerp(Singleton<MainCameraController>.instance.targetOffset, transform.forward * cameraLookForwardDistance, cameraLookAheadSpeed * Time.unscaledDeltaTime);
            UpdateTrajectoryLine();
        }
    }

    public override void OnActionButtonUp()
    {
        // Release fires whenever canShoot is still set, including on a quick tap that never
        // reached the aiming delay.
        if (canShoot)
        {
            BounceBallGadgetLevelStats currentStats = LevelStatsUtility.GetCurrentStats<BounceBallGadgetLevelStats>(statsList, level);
            BounceBall bullet = currentStats.bounceBallPrefab;
            
            // Energy was checked on button down; the cost is charged here, using the current
            // level's ball prefab.
            ownerEntity.energy -= bullet.energyCost;
            BounceBall ball = ObjectPool.Spawn(bullet, firingPoint.position);
            ball.Initialize();
            // The ball travels along the gadget's current facing, the same direction the
            // trajectory line starts from.
            ball.SetMovementDirection(transform.forward);
            ball.ownerEntity = ownerEntity;

            if (fireEffectPrefab != null)
            {
                // The offset is rotated by the firing point so the effect stays in front of the
                // muzzle whatever the facing; the effect itself spawns unrotated.
                ObjectPool.Spawn(fireEffectPrefab, firingPoint.position + (firingPoint.rotation * firingEffectOffset), Quaternion.identity);
            }

            // animation
            playerAnimatorController.ThrowYoyo();

            // Runs after the shot because it clears canShoot and restores movement, rotation and
            // camera.
            Cancel();
        }
    }

    public override void Cancel()
    {
        // A no-op when no shot is in progress, so repeated calls leave movement and the camera
        // alone.
        if (!canShoot)
        {
            return;
        }

        if (trajectoryLine != null)
        {
            trajectoryLine.gameObject.SetActive(false);
        }
        chargeEffect.SetActive(false);
        canShoot = false;
        playerCharacterController.canMove = true;
        // Restores only when a speed was saved, then clears it so a stale value is not reused on a
        // later press.
        if (originalPlayerFaceRotationSpeed.HasValue)
        {
            playerCharacterController.faceRotationSpeed = originalPlayerFaceRotationSpeed.Value;
            originalPlayerFaceRotationSpeed = null;
        }

        // The camera singleton may no longer exist, so it is checked before resetting the offset.
        if (Singleton<MainCameraController>.instance != null)
        {
            Singleton<MainCameraController>.instance.targetOffset = Vector3.zero;
        }
    }

    // ==============================================================
    // Line

    void UpdateTrajectoryLine()
    {
        // The list becomes: firing point, each hit point in order, then a far end point if the
        // last ray hits nothing.
        linePoints.Clear();

        // add first line start point
        linePoints.Add(firingPoint.position);

        // cast first raycast
        Vector3 origin = firingPoint.position;
        // Tracing starts at bounce 0 along the gadget's forward, matching the direction the ball
        // is fired in.
        RaycastLine(0, origin, transform.forward);

        // refresh trajectory line
        trajectoryLine.SetPoints(linePoints);
    }

    private void RaycastLine(int bounceCount, Vector3 origin, Vector3 direction)
    {
        // stop if reach to max count
        BounceBallGadgetLevelStats currentStats = LevelStatsUtility.GetCurrentStats<BounceBallGadgetLevelStats>(statsList, level);
        BounceBall bullet = currentStats.bounceBallPrefab;
        // The > test lets maxBounceCount + 1 rays run: with maxBounceCount 2, rays 0, 1 and 2 are
        // cast, giving up to three hit points.
        if (bounceCount > bullet.maxBounceCount)
        {
            return;
        }

        RaycastHit hit;
        if (Physics.Raycast(origin, direction, out hit, raycastDistance, (int)bullet.bounceObjectLayers, QueryTriggerInteraction.Ignore))
        {
            linePoints.Add(hit.point);

            // reflect with normal (y = 0)
            Vector3 bounceNormal = hit.normal;
            // Zeroing y makes bounces act only on horizontal motion; a flat floor's normal becomes
            // zero, and Reflect then leaves the direction unchanged.
            bounceNormal.y = 0;
            Vector3 reflectDirection = Vector3.Reflect(direction, bounceNormal);

            // next raycast
            RaycastLine(bounceCount + 1, hit.point, reflectDirection);
        }
        else
        {
            // With no hit, the path ends at the full ray length, 100 units by default.
            linePoints.Add(origin + direction.normalized * raycastDistance);
        }
    }
}
