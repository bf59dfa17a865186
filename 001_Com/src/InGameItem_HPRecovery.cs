/*
 * Heals each player that is not destroyed by a fixed amount or a share of max HP, and spawns the
 * optional effect at each healed player's position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameItem_HPRecovery : InGameItemObject {
	public enum AmountType {
		Absolute,
		Percent,
	}
	public AmountType recoveryAmountType;
	public float recoveryAmount;
	public Transform itemEffectPrefab;

	public override void UseItem() {
		IList<PlayerEntity> players = PlayerCharactersManager.instance.players;
		for(int i = 0; i < players.Count; i++) {
			PlayerEntity player = players[i];
			if(player.isDestroyed) {
				continue;
			}
			int addedHP = 0;
			if(recoveryAmountType == AmountType.Absolute) {
				// The cast truncates, e.g. 12.7 heals 12.
				addedHP = (int)recoveryAmount;
			}
			else if(recoveryAmountType == AmountType.Percent) {
				// Here recoveryAmount is a fraction, e.g. 0.25 of 120 max HP heals 30.
				addedHP = Mathf.RoundToInt(player.hpMax * recoveryAmount);
			}
			// Healing stops at hpMax.
			player.hp = Mathf.Min(player.hp + addedHP, player.hpMax);
			if(itemEffectPrefab != null) {
				ObjectPool.Spawn(itemEffectPrefab, player.transform.position);
			}
		}
	}
}
