using UnityEngine;

/// <summary>
/// Base of the objects the player can interact with (pushables, grabbables, terminals, portals).
/// PlayerActionController finds it on the colliders entering its interaction trigger and picks the
/// handler whose targetType is the object's class name, or its base class's name.
/// </summary>
public class InteractableObject : MonoBehaviour
{
	/// <summary>
	/// Asked by the handler's CanInteract; by default anyone may interact.
	/// </summary>
	public virtual bool CanInteract(InteractableObjectHandler handler)
	{
		return true;
	}

	/// <summary>
	/// Forwarded by the handler when the interaction button goes down.
	/// </summary>
	public virtual void OnInteractionButtonDown()
	{
	}
}
