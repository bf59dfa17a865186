using UnityEngine;

/// <summary>
/// Carries a GrabbableObject (another character, say) for the player it sits on. The press that
/// starts the interaction picks the object up: it is held in front of the player at
/// carryPositionOffset, and the player can move again once the pick-up animation has completed.
/// Releasing the button keeps it carried. A later press puts it down (unless canDropOrThrow is
/// cleared): thrown ahead with throwForce when the player is moving, dropped dropDistance in front
/// otherwise; the interaction ends when that animation completes. A carried character is not driven
/// by its own controller meanwhile, and plays its being carried, dropped or thrown animations.
/// </summary>
public class GrabbableObjectHandler : InteractableObjectHandler
{
	/// <summary>
	/// Where the carried object is held, in the player's space.
	/// </summary>
	public Vector3 carryPositionOffset = new Vector3(0f, 1.2f, 0.5f);
	public float dropDistance = 1f;

	/// <summary>
	/// The push a thrown object gets, in the player's space.
	/// </summary>
	public Vector3 throwForce = new Vector3(0f, 5f, 10f);

	public bool canDropOrThrow { get; set; } = true;

	private GrabbableObject carriedObject;
	private Transform carriedObjectParent;
	private bool isPickedUp;
	private bool isPuttingDown;
	private bool isThrowing;

	/// <summary>
	/// Ends the interaction when the carried object is destroyed or disabled.
	/// </summary>
	private void Update()
	{
		if (isInteracting && (target == null || !target.gameObject.activeInHierarchy))
		{
			EndInteraction();
		}
	}

	public override bool CanInteract(InteractableObject target)
	{
		return base.CanInteract(target) && target.gameObject != playerEntity.gameObject && playerEntity.playerCharacterController.isGrounded;
	}

	public override void StartInteraction(InteractableObject target)
	{
		if (isInteracting)
		{
			return;
		}

		base.StartInteraction(target);

		carriedObject = (GrabbableObject)target;
		isPickedUp = false;
		isPuttingDown = false;

		PlayerCharacterController playerCharacterController = playerEntity.playerCharacterController;
		playerCharacterController.canMove = false;
		playerCharacterController.canJump = false;
		playerCharacterController.Stop();

		// Held from now on; the player waits for the pick-up animation before moving with it.
		carriedObjectParent = carriedObject.transform.parent;
		carriedObject.transform.SetParent(playerEntity.transform, true);
		carriedObject.transform.localPosition = carryPositionOffset;
		carriedObject.transform.localRotation = Quaternion.identity;
		ToggleCarriedObjectControl(false);
		playerCharacterController.carriedObject = carriedObject;

		PlayerAnimatorController playerAnimatorController = playerEntity.playerAnimatorController;
		playerAnimatorController.PickUpAnimationCompletedEvent += OnPickUpAnimationCompleted;
		playerAnimatorController.DropAnimationCompletedEvent += OnPutDownAnimationCompleted;
		playerAnimatorController.ThrowOutAnimationEvent += OnThrowOut;
		playerAnimatorController.ThrowAnimationCompletedEvent += OnPutDownAnimationCompleted;
		playerAnimatorController.BeginPickUp();

		PlayerEntity carriedPlayer = carriedObject.GetComponent<PlayerEntity>();
		if (carriedPlayer != null)
		{
			carriedPlayer.playerAnimatorController.BeingCarried();
		}
	}

	/// <summary>
	/// Ended before the object was put down (forced, or the object is gone), the object is left where
	/// it is held, dropped to the player's feet.
	/// </summary>
	public override void EndInteraction()
	{
		if (!isInteracting)
		{
			return;
		}

		if (carriedObject != null && playerEntity.playerCharacterController.carriedObject == carriedObject)
		{
			playerEntity.playerAnimatorController.CancelCarrying();
			Release(false, 0f);
		}

		PlayerAnimatorController playerAnimatorController = playerEntity.playerAnimatorController;
		playerAnimatorController.PickUpAnimationCompletedEvent -= OnPickUpAnimationCompleted;
		playerAnimatorController.DropAnimationCompletedEvent -= OnPutDownAnimationCompleted;
		playerAnimatorController.ThrowOutAnimationEvent -= OnThrowOut;
		playerAnimatorController.ThrowAnimationCompletedEvent -= OnPutDownAnimationCompleted;

		playerEntity.playerCharacterController.carriedObject = null;
		playerEntity.playerCharacterController.canMove = true;
		playerEntity.playerCharacterController.canJump = true;
		carriedObject = null;
		isPickedUp = false;
		isPuttingDown = false;

		base.EndInteraction();
	}

	public override void OnInteractionButtonDown()
	{
		if (!isPickedUp || isPuttingDown || !canDropOrThrow)
		{
			return;
		}

		isPuttingDown = true;
		PlayerCharacterController playerCharacterController = playerEntity.playerCharacterController;
		isThrowing = playerCharacterController.hasMovementInput;
		playerCharacterController.canMove = false;
		playerCharacterController.Stop();

		if (isThrowing)
		{
			playerEntity.playerAnimatorController.BeginThrow();
		}
		else
		{
			playerEntity.playerAnimatorController.BeginDrop();
		}
	}

	public override void OnInteractionButtonPressed()
	{
	}

	public override void OnInteractionButtonUp()
	{
	}

	private void OnPickUpAnimationCompleted()
	{
		isPickedUp = true;
		playerEntity.playerCharacterController.canMove = true;
		playerEntity.playerCharacterController.canJump = true;
	}

	/// <summary>
	/// The throw animation lets go of the object halfway through.
	/// </summary>
	private void OnThrowOut()
	{
		if (carriedObject != null && playerEntity.playerCharacterController.carriedObject == carriedObject)
		{
			Release(true, dropDistance);
		}
	}

	/// <summary>
	/// The drop (or throw) is over: an object still held is let go now, then the interaction ends.
	/// </summary>
	private void OnPutDownAnimationCompleted()
	{
		if (!isPuttingDown)
		{
			return;
		}

		if (carriedObject != null && playerEntity.playerCharacterController.carriedObject == carriedObject)
		{
			Release(isThrowing, dropDistance);
		}

		EndInteraction();
	}

	/// <summary>
	/// Puts the object down on the player's ground, distance in front, and gives it back its own
	/// control; a thrown one gets throwForce.
	/// </summary>
	private void Release(bool isThrown, float distance)
	{
		Transform playerTransform = playerEntity.transform;
		Transform carriedTransform = carriedObject.transform;
		carriedTransform.SetParent(carriedObjectParent, true);
		carriedTransform.position = playerTransform.position + playerTransform.forward * distance;
		carriedTransform.rotation = playerTransform.rotation;
		playerEntity.playerCharacterController.carriedObject = null;
		ToggleCarriedObjectControl(true);

		PlayerEntity carriedPlayer = carriedObject.GetComponent<PlayerEntity>();
		if (carriedPlayer != null)
		{
			if (isThrown)
			{
				carriedPlayer.playerAnimatorController.BeingThrown();
			}
			else
			{
				carriedPlayer.playerAnimatorController.BeingDropped();
			}
		}

		Entity carriedEntity = carriedObject.GetComponent<Entity>();
		if (isThrown && carriedEntity != null)
		{
			carriedEntity.AddForce(playerTransform.rotation * throwForce);
		}
	}

	/// <summary>
	/// A carried character's own controller does not move it while it is carried.
	/// </summary>
	private void ToggleCarriedObjectControl(bool active)
	{
		PlayerEntity carriedPlayer = carriedObject.GetComponent<PlayerEntity>();
		if (carriedPlayer != null)
		{
			carriedPlayer.playerCharacterController.enabled = active;
		}
	}
}
