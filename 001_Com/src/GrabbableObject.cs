using UnityEngine;

/// <summary>
/// An object a player can pick up and carry in front of them, e.g. another character.
/// </summary>
public class GrabbableObject : InteractableObject
{
	/// <summary>
	/// How far ahead of the carrier the carried object reaches. While carrying, the carrier's
	/// movement is also tried this far forward, and the carrier is pushed back by whatever part of
	/// it is blocked, so the carried object does not go through walls.
	/// </summary>
	public float collisionCheckOffset = 0.5f;
}
