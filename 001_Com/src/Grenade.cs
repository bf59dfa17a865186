/*
 * An entity whose fuse starts on enable, on collision or by a call, grows to activeScale, and
 * flashes and pulses its glow faster as the fuse runs down. At zero it kills itself, and the kill
 * explodes it, damaging and pushing every other Entity that an overlap sphere finds on the target
 * layers. OnEnable and OnDisable reset the fuse, flash and scale.
 */
using UnityEngine;
using DG.Tweening;

public class Grenade : Entity
{
	public float gravity = -9.81f;
	public LayerMask explosionTargetLayers = -1;
	public float explosionDelay = 3;
	public float explosionRadius = 3;
	public int explosionDamage = 3;
	public float explosionForce = 500;
	public float flashRateMin = 1;
	public float flashRateMax = 5;
	public float glowScaleMin = 1;
	public float glowScaleMax = 1.5f;

	public float velocityReductionMultiplierOnCollide = 0.5f;
	public float inactiveScale = 0.4f;
	public float activeScale = 1;

	public bool countdownOnCollide = true;

	public Renderer flashRenderer;
	public Transform glow;

	public bool countdownOnEnable;

	[SerializeField]
	protected float _flashAmount;
	public float flashAmount
	{
		get { return _flashAmount; }
		protected set
		{
			_flashAmount = value;
			// Renderer.material gives this renderer its own material instance, so only this
			// grenade's _FlashColor alpha changes.
			Color flashColor = flashRenderer.material.GetColor("_FlashColor");
			flashColor.a = _flashAmount;
			flashRenderer.material.SetColor("_FlashColor", flashColor);
		}
	}

	protected float explosionCountdown;
	protected float flashTime;

	protected virtual void OnEnable()
	{
		explosionCountdown = 0;
		flashTime = 0;
		flashAmount = 0;
		transform.localScale = Vector3.one * inactiveScale;
		if (countdownOnEnable)
			StartExplosionCountdown();
	}

	protected virtual void OnDisable()
	{
		explosionCountdown = 0;
		flashTime = 0;
		flashAmount = 0;
		transform.localScale = Vector3.one;
		glow.localScale = Vector3.one;
		ResetStats();
	}

	protected virtual void Update()
	{
		// A countdown of 0 means no fuse is running; above 0 it holds the seconds left.
		if (explosionCountdown > 0)
		{
			explosionCountdown -= Time.deltaTime;
			if (explosionCountdown <= 0)
			{
				Kill();
			}
			else
			{
				UpdateFlash();
			}
		}
	}

	protected void UpdateFlash()
	{
		// factor goes from 0 when the fuse is lit to 1 at zero; with a delay of 3 and 1.5 seconds
		// left it is 0.5, giving 3 flashes per second for rates 1 to 5.
		float factor = Mathf.InverseLerp(explosionDelay, 0, explosionCountdown);
		float rate = Mathf.Lerp(flashRateMin, flashRateMax, factor);
		flashTime += rate * Time.deltaTime;
		// PingPong bounces the summed flash time between 0 and 1, and that value also drives the
		// glow scale between glowScaleMin and glowScaleMax.
		flashAmount = Mathf.PingPong(flashTime, 1);
		float glowScale = Mathf.Lerp(glowScaleMin, glowScaleMax, flashAmount);
		glow.localScale = Vector3.one * glowScale;
	}

	protected override void OnKilled()
	{
		base.OnKilled();
		Explode();
	}

	public void SetVelocity(Vector3 velocity)
	{
		_rigidbody.velocity = velocity;
	}

	public void StartExplosionCountdown()
	{
		// A fuse already burning is not restarted, so repeated collisions do not delay the
		// explosion.
		if (explosionCountdown > 0)
			return;

		explosionCountdown = explosionDelay;
		flashTime = 0;

		// Scale up the grenade to indicate the explosion countdown has begun
		transform.DOScale(Vector3.one * activeScale, 0.2f);
	}

	public void Explode()
	{
		// Get entities in the explosion
		Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius,
					explosionTargetLayers, QueryTriggerInteraction.Ignore);
		if (colliders != null && colliders.Length > 0)
		{
			for (int i = 0; i < colliders.Length; i++)
			{
				Entity entity = colliders[i].GetComponent<Entity>();
				if (entity == null || entity == this)
					continue;

				Vector3 forceDirection = entity.transform.position - transform.position;
				// Y is zeroed so the push stays horizontal.
				forceDirection.y = 0;

				entity.ApplyDamage(explosionDamage, entity.transform.position, this);
				entity.AddForce(forceDirection.normalized * explosionForce);
			}
		}
	}

	public void ToggleCollision(bool enableCollision)
	{
		mainCollider.enabled = enableCollision;
		_rigidbody.isKinematic = !enableCollision;
	}

	protected virtual void OnCollisionEnter(Collision collision)
	{
		if (countdownOnCollide)
			StartExplosionCountdown();

		_rigidbody.velocity *= velocityReductionMultiplierOnCollide;
	}
}
