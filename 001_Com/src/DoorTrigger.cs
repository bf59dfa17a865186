/*
 * Drives a Door from a player-detecting trigger volume. Entering or leaving assigns a fixed open
 * state, and the trigger can switch itself off after either one.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour {

  public Door door;
  public bool openOnEnter;
  public bool openOnExit;
  public bool deactivateOnTriggerEnter;
  public bool deactivateOnTriggerExit;

  private void OnTriggerEnter(Collider otherCollider) {
    PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
    if (player != null) {
      // This assigns the state rather than toggling it, so openOnEnter false closes the door.
      door.isOpened = openOnEnter;
      if (deactivateOnTriggerEnter) {
        gameObject.SetActive(false);
      }
    }
  }

  private void OnTriggerExit(Collider otherCollider) {
    PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
    if (player != null) {
      door.isOpened = openOnExit;
      if (deactivateOnTriggerExit) {
        gameObject.SetActive(false);
      }
    }
  }

}
