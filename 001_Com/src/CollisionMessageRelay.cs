using System;
using UnityEngine;

/// <summary>
/// Forwards the trigger messages of the collider on its object as events, so an object elsewhere
/// (a player, a switch, a level event) can react to this trigger volume. The sender is passed so
/// one handler can serve several relays.
/// </summary>
public class CollisionMessageRelay : MonoBehaviour
{
	public event Action<CollisionMessageRelay, Collider> TriggerEnterEvent;
	public event Action<CollisionMessageRelay, Collider> TriggerExitEvent;

	private void OnTriggerEnter(Collider otherCollider)
	{
		if (TriggerEnterEvent != null)
		{
			TriggerEnterEvent(this, otherCollider);
		}
	}

	private void OnTriggerExit(Collider otherCollider)
	{
		if (TriggerExitEvent != null)
		{
			TriggerExitEvent(this, otherCollider);
		}
	}
}
