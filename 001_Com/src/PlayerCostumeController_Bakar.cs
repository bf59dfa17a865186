/*
 * After the base model setup, copies the new Bakar model's hit boxes and their groups onto the
 * CombatGlove weapon.
 */
using UnityEngine;

public class PlayerCostumeController_Bakar : PlayerCostumeController
{
	protected override void OnPlayerModelSet()
	{
		base.OnPlayerModelSet();

		PlayerModel_Bakar playerModel = selectedPlayerModel as PlayerModel_Bakar;
		weapon.hitBoxes       = playerModel.hitBoxes;
		weapon.hitBoxGroups   = playerModel.hitBoxGroups;
	}

	public CombatGlove weapon;
}
