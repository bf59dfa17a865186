/// <summary>
/// While active, sets the owner's speed multiplier to speedMultiplier (2 by default), saving the
/// previous value when added and restoring it when removed.
/// </summary>
public class StatusEffect_SpeedBoost : PowerBoostStatusEffect
{
	#region Constants & Properties
	
	public float speedMultiplier = 2.0f;

	private float originalSpeedMultiplier;

	#endregion

	#region StatusEffect Functions

	public override void OnAdded()
	{
		base.OnAdded();

		originalSpeedMultiplier = effectController.owner.speedMultiplier;
		effectController.owner.speedMultiplier = speedMultiplier;
	}

	public override void OnRemoved()
	{
		base.OnRemoved();

		effectController.owner.speedMultiplier = originalSpeedMultiplier;
	}

	#endregion
}
