using System;
using UnityEngine;

/// <summary>
/// A trigger volume that breaks what it touches (the armor charge's dash breaks walls): each
/// collider with an IBreakableObject on its object is broken, then reported by BreakObjectEvent.
/// Colliders that cannot be broken are ignored.
/// </summary>
public class ObjectBreaker : MonoBehaviour
{
	public event Action<Collider> BreakObjectEvent;

	private void OnTriggerEnter(Collider otherCollider)
	{
		IBreakableObject breakableObject = otherCollider.GetComponent<IBreakableObject>();
		if (breakableObject == null)
		{
			return;
		}

		breakableObject.Break();

		if (BreakObjectEvent != null)
		{
			BreakObjectEvent(otherCollider);
		}
	}
}
