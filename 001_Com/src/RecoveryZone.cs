/*
 * Heals and refuels players while they stand in a trigger volume. OnTriggerEnter registers a
 * player with a zero HP accumulator and plays the effect. OnTriggerStay feeds recovery to the
 * matching player, and OnTriggerExit unregisters the player and stops the effect once no players
 * remain. The list and the accumulator dictionary gain and lose players together.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecoveryZone : MonoBehaviour {
	public float hpRecoverRate = 1f;
	public float energyRecoverRate = 1f;
	public ParticleSystem recoveryEffect;
	private List<PlayerEntity> playerEntities = new List<PlayerEntity>();
	/// <summary>
	/// Fractional HP owed to each player, carried between steps until it reaches a whole point.
	/// </summary>
	private Dictionary<PlayerEntity, float> playerHPRecoveryAmountLookup = new Dictionary<PlayerEntity, float>();

	private void OnTriggerEnter(Collider otherCollider) {
		PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
		// The Contains check keeps a player with several colliders from being registered twice,
		// which Dictionary.Add would reject with an exception.
		if(player != null && !playerEntities.Contains(player)) {
			playerEntities.Add(player);
			playerHPRecoveryAmountLookup.Add(player, 0f);
			recoveryEffect.Play();
		}
	}

	private void OnTriggerStay(Collider otherCollider) {
		if(playerEntities.Count <= 0) {
			return;
		}
		for(int i = 0; i < playerEntities.Count; i++) {
			if(playerEntities[i] == null) {
				playerHPRecoveryAmountLookup.Remove(playerEntities[i]);
				playerEntities.RemoveAt(i);
				i--;
				continue;
			}
			// Only the player who owns the staying collider gains recovery on this call.
			if(otherCollider.gameObject == playerEntities[i].gameObject) {
				UpdatePlayerRecovery(playerEntities[i]);
				break;
			}
		}
	}

	private void UpdatePlayerRecovery(PlayerEntity playerEntity) {
		playerEntity.energy += energyRecoverRate * Time.deltaTime;

		float playerHPRecoveryAmount = playerHPRecoveryAmountLookup[playerEntity];
		playerHPRecoveryAmount += hpRecoverRate * Time.deltaTime;
		// Only whole points are applied; e.g. rate 1 at 0.02 s adds a point about every 50 steps.
		// Healing stops at hpMax.
		playerEntity.hp = Mathf.Min(playerEntity.hp + (int)playerHPRecoveryAmount, playerEntity.hpMax);
		// Example: a stored 0.99 plus 0.03 gives 1.02, which adds 1 HP and keeps 0.02.
		playerHPRecoveryAmount -= (int)playerHPRecoveryAmount;
		playerHPRecoveryAmountLookup[playerEntity] = playerHPRecoveryAmount;
	}

	private void OnTriggerExit(Collider otherCollider) {
		for(int i = 0; i < playerEntities.Count; i++) {
			// Destroyed players are pruned here too, as in OnTriggerStay.
			if(playerEntities[i] == null) {
				playerHPRecoveryAmountLookup.Remove(playerEntities[i]);
				playerEntities.RemoveAt(i);
				i--;
				continue;
			}
			if(otherCollider.gameObject == playerEntities[i].gameObject) {
				playerHPRecoveryAmountLookup.Remove(playerEntities[i]);
				playerEntities.RemoveAt(i);
				break;
			}
		}
		if(playerEntities.Count <= 0) {
			recoveryEffect.Stop();
		}
	}
}
