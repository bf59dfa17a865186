/*
 * Multiplies a player's energy refill rate while the player is inside the trigger, and restores
 * the saved rate on exit.
 */
using UnityEngine;

public class EnergyRecovery : MonoBehaviour {

  public float multiplier = 4;

  private float oriRefillRate;

  private void OnTriggerEnter(Collider otherCollider) {
    PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
    if (player != null) {
      // With a rate of 2 and a multiplier of 4, the player refills at 8 inside and goes back to 2
      // after leaving.
      oriRefillRate = player.energyRefillRate;
      player.energyRefillRate *= multiplier;
    }
  }

  private void OnTriggerExit(Collider otherCollider) {
    PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
    if (player != null) {
      player.energyRefillRate = oriRefillRate;
    }
  }

}
