/*
 * Gives each player that is not destroyed the status effect matching powerBoostType. Enum values
 * without a branch here apply nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameItem_PowerBoost : InGameItemObject {
	public PowerBoostType powerBoostType;

	public override void UseItem() {
		if(powerBoostType == PowerBoostType.SpeedBoost) {
			ApplyPowerBoostEffect<StatusEffect_SpeedBoost>();
		}
		else if(powerBoostType == PowerBoostType.AttackBoost) {
			ApplyPowerBoostEffect<StatusEffect_AttackBoost>();
		}
		else if(powerBoostType == PowerBoostType.DefenseBoost) {
			ApplyPowerBoostEffect<StatusEffect_DefenseBoost>();
		}
	}

	/// <summary>
	/// Generic, so one loop serves all three effect types; Add&lt;T&gt; is called once per live
	/// player.
	/// </summary>
	private void ApplyPowerBoostEffect<T>() where T : StatusEffect {
		IList<PlayerEntity> players = PlayerCharactersManager.instance.players;
		for(int i = 0; i < players.Count; i++) {
			PlayerEntity player = players[i];
			if(player.isDestroyed) {
				continue;
			}
			player.statusEffectController.Add<T>();
		}
	}
}
