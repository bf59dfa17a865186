/// <summary>
/// While active, sets the owner's attack multiplier to attackMultiplier (2 by default), saving the
/// previous value when added and restoring it when removed.
/// </summary>
public class StatusEffect_AttackBoost : PowerBoostStatusEffect
{
	#region Constants & Properties
	
	public float attackMultiplier = 2.0f;
	
	private float originalAttackMultiplier;
	
	#endregion

	#region StatusEffect Functions

	public override void OnAdded()
	{
		base.OnAdded();

		originalAttackMultiplier = effectController.owner.attackMultiplier;
		effectController.owner.attackMultiplier = attackMultiplier;
	}

	public override void OnRemoved()
	{
		base.OnRemoved();

		effectController.owner.attackMultiplier = originalAttackMultiplier;
	}

	#endregion
}
