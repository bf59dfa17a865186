/*
 * Lets a player push or pull a PushableObject while the interaction button is held. CanInteract
 * requires a grounded player, an object that is not falling and a reachable handle, and caches the
 * nearest handle. StartInteraction freezes the player's movement. Each held-button call first
 * eases the player onto that handle, then unlocks movement along the handle's axis and moves the
 * object with the player. Releasing the button, leaving the ground, the object falling or going
 * inactive, or drifting too far from the handle ends the interaction and restores the player's
 * controls.
 */
using UnityEngine;

public class PushableObjectHandler : InteractableObjectHandler
{
    public EntitySubstitute entitySubstituteWhilePushing;
    public float distanceApartToEndInteraction = 0.2f;
    public float fallSpeedToEndInteraction = -0.1f;
    public float snapPositionOffset = 0.1f;
    public float snapSpeed = 20.0f;
    public float snapApproximateDistance = 0.1f;
    public float snapApproximateDot = 0.98f;
    public LayerMask obstacleLayers = ~0;

    /// <summary>
    /// Set by CanInteract and used by every later call, so CanInteract must succeed before
    /// StartInteraction.
    /// </summary>
    private Transform nearestHandle;
    /// <summary>
    /// False while the player is still being eased onto the handle.
    /// </summary>
    private bool playerReachedHandle;

    private void Update()
    {
        if (isInteracting)
        {
            // Ends the interaction when the object is destroyed or disabled, even with no button
            // input.
            if (target == null || !target.gameObject.activeInHierarchy)
            {
                EndInteraction();
            }
        }
    }

    public override bool CanInteract(InteractableObject target)
    {
        if (!base.CanInteract(target))
        {
            return false;
        }

        // After the base check, the target is used as a PushableObject for the falling check and
        // the handle search.
        PushableObject pushableObject = target as PushableObject;
        if (!playerEntity.playerCharacterController.isGrounded)
        {
            return false;
        }

        if (pushableObject.IsFalling())
        {
            return false;
        }

        // The handle cached here is the one that the rest of the interaction snaps to and pushes
        // along.
        nearestHandle = FindNearestHandle(pushableObject, playerEntity.transform, playerEntity.playerCharacterController.radius);
        if (nearestHandle == null)
        {
            return false;
        }

        return true;
    }

    public override void StartInteraction(InteractableObject target)
    {
        // Repeated starts are ignored, so the player's controls are not reset in the middle of a
        // push.
        if (isInteracting)
        {
            return;
        }

        base.StartInteraction(target);

        playerEntity.playerCharacterController.canMove = false;
        playerEntity.playerCharacterController.canJump = false;
        playerEntity.playerCharacterController.canRotate = false;
        playerEntity.playerCharacterController.Stop();
        playerEntity.playerCharacterController.StartPushOrPulling();

        playerReachedHandle = false;
    }

    public override void EndInteraction()
    {
        if (!isInteracting)
        {
            return;
        }

        base.EndInteraction();

        // The object is made kinematic again so that it stays where it was left.
        if (target != null)
        {
            PushableObject pushableObject = target as PushableObject;
            pushableObject.attachedRigidbody.isKinematic = true;
        }

        playerEntity.playerCharacterController.canMove = true;
        playerEntity.playerCharacterController.canJump = true;
        playerEntity.playerCharacterController.canRotate = true;
        playerEntity.playerCharacterController.lockMovementDirection = false;
        playerEntity.playerCharacterController.updateMover = true;
        playerEntity.playerCharacterController.EndPushOrPulling();

        entitySubstituteWhilePushing.gameObject.SetActive(false);

        nearestHandle = null;
        playerReachedHandle = false;
    }

    /// <summary>
    /// Pressing the button down does nothing here; all the work happens while the button is held.
    /// </summary>
    public override void OnInteractionButtonDown()
    {
    }

    public override void OnInteractionButtonPressed()
    {
        if (target == null || !target.gameObject.activeInHierarchy)
        {
            EndInteraction();
            return;
        }

        PushableObject pushableObject = target as PushableObject;
        if (pushableObject.IsFalling())
        {
            EndInteraction();
            return;
        }

        if (!playerEntity.playerCharacterController.isGrounded)
        {
            EndInteraction();
            return;
        }

        // Once attached, drifting farther than distanceApartToEndInteraction from the snap point
        // ends the interaction. Squared lengths are compared, so 0.2 means a squared distance
        // above 0.04.
        if (playerReachedHandle)
        {
            Vector3 desiredPosition = GetHandleSnapPosition(nearestHandle, playerEntity.transform, playerEntity.playerCharacterController.radius);
            float distance = (desiredPosition - playerEntity.transform.position).sqrMagnitude;
            if (distance > distanceApartToEndInteraction * distanceApartToEndInteraction)
            {
                EndInteraction();
                return;
            }
        }

        if (!playerReachedHandle)
        {
            // Until the snap succeeds, each call only eases the player toward the handle, and the
            // object stays kinematic and still.
            playerReachedHandle = SnapPlayerToHandle(nearestHandle, true);
        }
        else
        {
            // Only now does the object become non-kinematic and the player free to move, locked to
            // the push axis, which is the handle's backward direction flattened.
            pushableObject.attachedRigidbody.isKinematic = false;
            playerEntity.playerCharacterController.canMove = true;
            playerEntity.playerCharacterController.lockMovementDirection = true;

            Vector3 directionToPush = -nearestHandle.forward;
            directionToPush.y = 0.0f;
            playerEntity.playerCharacterController.allowedMovementDirection = directionToPush;

            Vector3 desiredMovement = playerEntity.playerCharacterController.desiredMovement;
            desiredMovement.y = 0.0f;
            if (desiredMovement == Vector3.zero)
            {
                entitySubstituteWhilePushing.gameObject.SetActive(false);
            }
            else
            {
                // A positive dot with the handle's forward means moving away from the object,
                // which is a pull.
                float dot = Vector3.Dot(desiredMovement.normalized, nearestHandle.forward);
                if (dot > 0.0f)
                {
                    entitySubstituteWhilePushing.gameObject.SetActive(false);
                    playerEntity.playerCharacterController.updateMover = true;

                    // For a pull, the object is placed ahead of the player by radius +
                    // snapPositionOffset + the flat handle-to-centre distance, at its own height,
                    // so it follows the player backing away.
                    Vector3 handleToCenter = target.transform.position - nearestHandle.position;
                    handleToCenter.y = 0.0f;
                    float length = handleToCenter.magnitude;

                    Vector3 desiredPosition = playerEntity.transform.position + playerEntity.transform.forward * (playerEntity.playerCharacterController.radius + snapPositionOffset + length);
                    desiredPosition.y = target.transform.position.y;
                    pushableObject.MoveTo(desiredPosition);

                    playerEntity.playerAnimatorController.StartPull();
                }
                else
                {
                    // For a push, the player's mover is switched off and the substitute is shown.
                    // The input is projected onto the push axis and applied to the object, and the
                    // player then eases after the handle without the final hard snap.
                    entitySubstituteWhilePushing.gameObject.SetActive(true);
                    playerEntity.playerCharacterController.updateMover = false;
                    desiredMovement = Vector3.Project(desiredMovement, -nearestHandle.forward);
                    pushableObject.MoveTo(target.transform.position + desiredMovement);
                    SnapPlayerToHandle(nearestHandle, false);

                    playerEntity.playerAnimatorController.StartPush();
                }
            }
        }
    }

    public override void OnInteractionButtonUp()
    {
        EndInteraction();
    }

    private Vector3 GetHandleSnapPosition(Transform handle, Transform playerTransform, float playerRadius)
    {
        // The snap point lies out from the handle along its forward by the player's radius plus
        // snapPositionOffset, at the player's height. With a radius of 0.5 and an offset of 0.1,
        // it is 0.6 out.
        Vector3 snapPosition = handle.position + handle.forward * (playerRadius + snapPositionOffset);
        snapPosition.y = playerTransform.position.y;

        return snapPosition;
    }

    private Transform FindNearestHandle(PushableObject target, Transform playerTransform, float playerRadius)
    {
        Transform nearestHandle = null;
        float nearestHandleDistance = Mathf.Infinity;
        for (int i = 0; i < target.handles.Length; i++)
        {
            Transform handle = target.handles[i];

            bool canSnap = true; // Can the character snap to this handle or the way is blocked?
            Vector3 snapPosition = GetHandleSnapPosition(handle, playerTransform, playerRadius);
            Vector3 toSnapPosition = snapPosition - playerTransform.position;
            // A sphere of the player's radius is cast toward the snap point, and any non-trigger
            // hit on obstacleLayers blocks that handle. The nearest unblocked handle, measured to
            // the handle itself, wins; the result is null if all are blocked.
            if (Physics.SphereCast(playerTransform.position, playerRadius, toSnapPosition, out RaycastHit raycastHit, toSnapPosition.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore))
            {
                canSnap = false;
            }

            if (!canSnap)
            {
                continue;
            }

            float distance = (handle.position - playerTransform.position).sqrMagnitude;
            if (distance < nearestHandleDistance)
            {
                nearestHandleDistance = distance;
                nearestHandle = handle;
            }
        }

        return nearestHandle;
    }

    private bool SnapPlayerToHandle(Transform handle, bool snap = true)
    {
        Transform playerTransform = playerEntity.transform;

        Vector3 direction = -handle.forward;
        direction.y = 0.0f;
        direction.Normalize();

        // Rotation and position each lerp by snapSpeed * deltaTime. With 20 and a 0.02 frame, each
        // call closes 40% of the remaining gap.
        Quaternion desiredQuaternion = Quaternion.LookRotation(direction, playerTransform.up);
        playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, desiredQuaternion, snapSpeed * GameTime.deltaTime);

        Vector3 snapPosition = GetHandleSnapPosition(handle, playerTransform, playerEntity.playerCharacterController.radius);
        Vector3 desiredPosition = Vector3.Lerp(playerTransform.position, snapPosition, snapSpeed * GameTime.deltaTime);
        playerEntity.playerCharacterController.MoveTo(desiredPosition);

        // The snap counts as reached within snapApproximateDistance and with a facing dot above
        // snapApproximateDot; only when snap is true are the player's position and rotation then
        // set exactly.
        float snapDistance = (snapPosition - playerTransform.position).sqrMagnitude;
        float snapDot = Vector3.Dot(direction, playerTransform.forward);

        if (snapDistance < snapApproximateDistance * snapApproximateDistance && snapDot > snapApproximateDot)
        {
            if (snap)
            {
                playerEntity.playerCharacterController.MoveTo(snapPosition);
                playerTransform.rotation = desiredQuaternion;
            }

            return true;
        }

        return false;
    }
}
