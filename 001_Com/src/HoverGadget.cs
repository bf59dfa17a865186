/*
 * Hold-to-hover: pressing starts a hover on the character controller, which ends on release or as
 * soon as the character is grounded while the button is still held.
 */
using UnityEngine;

public class HoverGadget : Gadget {
    public PlayerCharacterController playerCharacterController;

    public override void Initialize(GameObject player) {
        base.Initialize(player);
        playerCharacterController = player.GetComponent<PlayerCharacterController>();
    }

    public override void OnActionButtonDown() {
        playerCharacterController.StartHover();
    }

    public override void OnActionButtonPressed() {
        if (playerCharacterController.isGrounded) {
            Cancel();
            return;
        }
    }

    public override void OnActionButtonUp() {
        Cancel();
    }

    public override void Cancel() {
		playerCharacterController.EndHover();
    }
}
