/*
 * Base status effect that spawns a pooled visual at this object's position plus an offset, both
 * when first added and on each reactivation.
 */
using UnityEngine;

/// <summary>
/// Special status effect = power boost item status effect
/// </summary>
public class PowerBoostStatusEffect : StatusEffect
{
	#region Constants & Properties
	
	public Transform activationEffectPrefab;
	/// <summary>
	/// Offset added to this object's world position when spawning the visual.
	/// </summary>
	public Vector3 activationEffectOffset;

	#endregion
	
	#region StatusEffect Functions

	public override void OnAdded()
	{
		base.OnAdded();

		TriggerActivationEffect();
	}

	public override void ReActivate()
	{
		base.ReActivate();

		TriggerActivationEffect();
	}
	
	#endregion

	#region Helpers

	/// <summary>
	/// Creates the activation effect
	/// </summary>
	protected void TriggerActivationEffect()
	{
		// Without a prefab no visual appears, but the base add and reactivate logic still runs.
		if (activationEffectPrefab != null)
		{
			ObjectPool.Spawn(activationEffectPrefab, transform.position + activationEffectOffset);
		}
	}

	#endregion
}
