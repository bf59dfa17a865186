/*
 * Spawns pooled projectiles from a firing point along a direction or toward a position, on demand
 * or every firingInterval seconds along the weapon's forward axis. Each projectile takes the
 * weapon's owner and entityTag and keeps the speed of its own velocity, turned to the new
 * direction.
 */
using UnityEngine;

public class ProjectileWeapon : MonoBehaviour
{
	public Entity ownerEntity;

	public Projectile projectilePrefab;
	public Transform firingPoint;
	public Transform fireEffectPrefab;

	public bool autoFire;
	public float firingInterval = 0.5f;

	public float lastFiringTime { get; protected set; }

	protected virtual void Update()
	{
		if (autoFire && Time.time - lastFiringTime > firingInterval)
		{
			Fire(transform.forward);
		}
	}

	public void FireAt(Vector3 position)
	{
		Vector3 direction = position - firingPoint.position;
		Fire(direction);
	}

	public virtual void Fire(Vector3 direction)
	{
		lastFiringTime = Time.time;

		// Spawn a projectile
		var projectile = ObjectPool.Spawn(projectilePrefab, firingPoint.position);
		projectile.transform.rotation = Quaternion.LookRotation(direction);

		projectile.ownerEntity = ownerEntity;
		projectile.entityTag = ownerEntity.entityTag;
		// Speed 20 fired along (3,0,4) becomes velocity (12,0,16).
		projectile.velocity = direction.normalized * projectile.velocity.magnitude;

		// Spawn a fire effect
		if (fireEffectPrefab != null)
		{
			ObjectPool.Spawn(fireEffectPrefab, firingPoint.position, Quaternion.identity);
		}
	}
}
