using UnityEngine;

/// <summary>
/// An effect on an entity (stun, power boosts), held by its StatusEffectController. It is a prefab
/// component, spawned from the pool by the controller and recycled when removed, and it runs its own
/// lifetime: Initialize starts it and calls OnAdded, it counts down its duration in scaled game
/// time (so a pause halts it), and it asks the controller to remove it when the time is up. Any
/// removal by the controller (expiry, hurt, ClearAll) calls OnRemoved once.
/// </summary>
public class StatusEffect : MonoBehaviour
{
	/// <summary>
	/// Seconds the effect lasts when it is added without a duration of its own. 0 or less lasts
	/// until the effect is removed.
	/// </summary>
	public float duration = 5.0f;

	/// <summary>
	/// Removed by the controller when its owner is hurt.
	/// </summary>
	public bool removeOnHurt;

	public StatusEffectController effectController { get; private set; }

	private float activeDuration;
	private float elapsedTime;
	private bool isActive;

	/// <summary>
	/// Called by the controller after adding the effect. The given duration applies to this use
	/// only, so the prefab's duration stays the default for pooled reuse.
	/// </summary>
	public void Initialize(StatusEffectController controller, float duration)
	{
		if (effectController != null)
		{
			effectController.EffectRemovedEvent -= OnControllerEffectRemoved;
		}

		effectController = controller;
		activeDuration = duration;
		elapsedTime = 0.0f;
		isActive = true;

		if (effectController != null)
		{
			effectController.EffectRemovedEvent += OnControllerEffectRemoved;
		}

		OnAdded();
	}

	public virtual void OnAdded()
	{
	}

	/// <summary>
	/// Restarts the countdown, for an effect applied again while still active.
	/// </summary>
	public virtual void ReActivate()
	{
		elapsedTime = 0.0f;
	}

	public virtual void OnRemoved()
	{
	}

	private void Update()
	{
		if (!isActive || effectController == null || activeDuration <= 0.0f)
		{
			return;
		}

		elapsedTime += GameTime.deltaTime;
		if (elapsedTime >= activeDuration)
		{
			// Remove raises EffectRemovedEvent, which ends the effect through OnRemoved.
			effectController.Remove(this);
		}
	}

	private void OnControllerEffectRemoved(StatusEffect effect)
	{
		if (effect != this)
		{
			return;
		}

		effectController.EffectRemovedEvent -= OnControllerEffectRemoved;

		if (isActive)
		{
			isActive = false;
			OnRemoved();
		}
	}
}
