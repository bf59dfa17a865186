/*
 * A projectile that steers to a throw target, turns back to its weapon, and on arrival kills
 * itself without a destruction effect. It lerps its rotation toward the current target, faster
 * within nearDistance, and moves along its forward axis at chaseSpeed out and returnSpeed back.
 * Initialize must run before Update, which reads ownerWeapon once returning.
 */
using UnityEngine;

public class YoyoBall : Projectile
{
	public float chaseSpeed = 50;
	public float returnSpeed = 70;
	public float rotateSpeedNormal = 10;
	public float rotateSpeedNear = 30;
	public float nearDistance = 1;
	public float reachTargetDistance = 0.5f;

	private YoyoWeapon ownerWeapon;
	private Vector3 throwTargetPosition;
	private bool isReturning;

	public void Initialize(Entity ownerEntity, YoyoWeapon ownerWeapon, Vector3 throwTargetPosition)
	{
		isReturning = false;
		this.ownerEntity = ownerEntity;
		this.ownerWeapon = ownerWeapon;
		this.throwTargetPosition = throwTargetPosition;
	}

	protected override void Update()
	{
		base.Update();

		Vector3 target = isReturning ? ownerWeapon.transform.position
									 : throwTargetPosition;

		Vector3 d = target - transform.position;
		float sqrDistanceToTarget = d.sqrMagnitude;

		float rotateSpeed = rotateSpeedNormal;

		if (sqrDistanceToTarget < nearDistance * nearDistance)
		{
			rotateSpeed = rotateSpeedNear;
		}

		if (sqrDistanceToTarget > 0)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation,
				 Quaternion.LookRotation(d, Vector3.up),
				rotateSpeed * deltaTime);
		}

		float speed = isReturning ? returnSpeed : chaseSpeed;
		velocity = transform.forward * speed;

		transform.position += velocity * deltaTime;

		// Reaching the throw target switches to returning and reaching the weapon ends the throw;
		// with 0.5 the squared distance must be below 0.25.
		if (sqrDistanceToTarget < reachTargetDistance * reachTargetDistance)
		{
			if (!isReturning)
			{
				isReturning = true;
			}
			else
			{
				Kill(false);
			}
		}
	}

	public override void Kill(bool showDestructionEffect = true)
	{
		base.Kill(showDestructionEffect);
		isReturning = false;
	}
}
