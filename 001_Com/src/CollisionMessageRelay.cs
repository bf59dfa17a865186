using System;
using UnityEngine;

/// <summary>
/// Forwards the trigger and collision messages of the collider on its object as events, so an object
/// elsewhere (a player, a switch, a crushing wall, a level event) can react to this trigger volume
/// or solid. The sender is passed so one handler can serve several relays.
/// </summary>
public class CollisionMessageRelay : MonoBehaviour
{
	public event Action<CollisionMessageRelay, Collider> TriggerEnterEvent;
	public event Action<CollisionMessageRelay, Collider> TriggerExitEvent;
	public event Action<CollisionMessageRelay, Collision> CollisionEnterEvent;
	public event Action<CollisionMessageRelay, Collision> CollisionStayEvent;
	public event Action<CollisionMessageRelay, Collision> CollisionExitEvent;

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

	private void OnCollisionEnter(Collision collision)
	{
		if (CollisionEnterEvent != null)
		{
			CollisionEnterEvent(this, collision);
		}
	}

	private void OnCollisionStay(Collision collision)
	{
		if (CollisionStayEvent != null)
		{
			CollisionStayEvent(this, collision);
		}
	}

	private void OnCollisionExit(Collision collision)
	{
		if (CollisionExitEvent != null)
		{
			CollisionExitEvent(this, collision);
		}
	}
}
