/*
 * An entity that counts its lifetime, optionally moves at a fixed velocity and handles trigger
 * hits. Frame time comes from GameTime, or from an attached TimeScaleController's clamped delta. A
 * hit on another entity deals damage and pushes it unless that entity is the owner, a projectile
 * of the same owner, or shares the owner's entityTag; then the projectile may kill itself and
 * spawn a hit effect.
 */
using System;
using UnityEngine;

public class Projectile : Entity
{
	public float life = 1;
	public int damage = 1;
	public Vector3 damageForce = new Vector3(0, 0, 10);
	public bool autoDestroy = true;

	public bool destroyOnHit = true;
	public bool dontHitProjectileFromSameOwner = true;
	public bool breakDefense;
	public bool ignoreDamageForceY;
	public Transform hitEffectPrefab;

	public bool autoMove;
	public Vector3 velocity;

	public Entity ownerEntity;

	protected float elapsedTime;
	protected float deltaTime;

	protected TimeScaleController _timeScaleController;

	public event Action<Entity> HitTargetEvent;

	protected virtual void Start()
	{
		_timeScaleController = GetComponent<TimeScaleController>();
	}

	protected void OnDisable()
	{
		elapsedTime = 0;
		ResetStats();
	}

	protected virtual void Update()
	{
		deltaTime = GameTime.deltaTime;
		if (_timeScaleController != null)
			deltaTime = GameTime.ClampDeltaTime(_timeScaleController.deltaTime);

		elapsedTime += deltaTime;

		// Expiry is checked before moving, so a projectile does not move on the frame it expires.
		if (autoDestroy && elapsedTime >= life)
		{
			Kill();
		}
		else if (autoMove)
		{
			transform.position += velocity * deltaTime;
		}
	}

	public override void Kill(bool showDestructionEffect = true)
	{
		base.Kill(showDestructionEffect);
		elapsedTime = 0;
	}

	public virtual void TriggerEnter(Collider otherCollider, bool ignoreTriggerCollider = true)
	{
		// With hp at 0 or below, further hits are ignored.
		if (hp <= 0) return;
		if (ignoreTriggerCollider && otherCollider.isTrigger)
			return;

		if (ownerEntity != null && otherCollider.gameObject == ownerEntity.gameObject)
			return;

		var otherEntity = otherCollider.GetComponent<Entity>();

		if (otherEntity != null)
		{
			// don't hit target projectiles from the same owner
			if (dontHitProjectileFromSameOwner && otherEntity is Projectile)
			{
				Projectile projectile = (Projectile)otherEntity;
				if (ownerEntity != null && projectile.ownerEntity == ownerEntity)
					return;
			}

			if (ownerEntity == null || ownerEntity.entityTag != otherEntity.entityTag)
			{
				otherEntity.ApplyDamage(damage, transform.position, ownerEntity, breakDefense);

				// The push points from the projectile to the target and keeps only the length of
				// damageForce; (0,0,10) gives length 10 toward the target.
				Vector3 force = (otherCollider.transform.position - transform.position).normalized * damageForce.magnitude;
				if (ignoreDamageForceY)
					force.y = 0;
				if (otherEntity.isHurt)
					otherEntity.AddForce(force);

				OnHitTarget(otherEntity);
			}
		}

		// Colliders without an Entity and same-tag entities still reach this point, so they also
		// kill a destroyOnHit projectile and spawn the hit effect.
		if (destroyOnHit)
		{
			Kill();
		}

		if (hitEffectPrefab != null)
		{
			ObjectPool.Spawn(hitEffectPrefab, transform.position);
		}
	} 

	protected void OnTriggerEnter(Collider otherCollider)
	{
		TriggerEnter(otherCollider);
	}

	protected virtual void OnHitTarget(Entity otherEntity)
	{
		if (HitTargetEvent != null)
			HitTargetEvent(otherEntity);
	}
}
