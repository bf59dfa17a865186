using System;
using UnityEngine;

/// <summary>
/// A trigger volume on a melee weapon (Bakar's fists), switched on with its group while an attack
/// plays. It deals no damage itself: it reports every Entity it touches to the weapon, which applies
/// this box's damage, breakDefense and hurtDuration and pushes the target with GetHitForce. As with
/// projectiles, the owner, entities of the owner's tag and trigger colliders (pickups, detection
/// zones) are not hit.
/// </summary>
public class HitBox : MonoBehaviour
{
	public int damage = 1;
	public bool breakDefense;
	public float hurtDuration = 0.2f;

	/// <summary>
	/// Knockback in the owner's local space, so (0, 0, 1) pushes the target the way the owner faces.
	/// </summary>
	public Vector3 hitForce = new Vector3(0f, 0f, 1f);

	public Entity owner { get; set; }

	public event Action<HitBox, Entity> HitTargetEvent;

	public Vector3 GetHitForce()
	{
		Transform facing = owner != null ? owner.transform : transform;
		return facing.rotation * hitForce;
	}

	private void OnTriggerEnter(Collider otherCollider)
	{
		if (otherCollider.isTrigger)
		{
			return;
		}

		Entity target = otherCollider.GetComponent<Entity>();
		if (target == null || target == owner)
		{
			return;
		}

		if (owner != null && owner.entityTag == target.entityTag)
		{
			return;
		}

		if (HitTargetEvent != null)
		{
			HitTargetEvent(this, target);
		}
	}
}
