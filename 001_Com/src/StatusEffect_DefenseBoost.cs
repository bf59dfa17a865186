/// <summary>
/// While active, sets the owner's defense multiplier to defenseMultiplier (2 by default), saving
/// the previous value when added and restoring it when removed.
/// </summary>
public class StatusEffect_DefenseBoost : PowerBoostStatusEffect
{
	#region Constants & Properties
	
	public float defenseMultiplier = 2.0f;
	
	private float originalDefenseMultiplier;
	
	#endregion

	#region StatusEffect Functions

	public override void OnAdded()
	{
		base.OnAdded();

		originalDefenseMultiplier = effectController.owner.defenseMultiplier;
		effectController.owner.defenseMultiplier = defenseMultiplier;
	}

	public override void OnRemoved()
	{
		base.OnRemoved();

		effectController.owner.defenseMultiplier = originalDefenseMultiplier;
	}

	#endregion
}
