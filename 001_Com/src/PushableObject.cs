using UnityEngine;

/// <summary>
/// A block the player pushes and pulls by one of its handles (PushableObjectHandler). Each handle's
/// forward points out of the block, where the player stands to hold it. The block rests kinematic
/// and the handler lets its body go while it is moved. MoveTo slides it, stopped by whatever solid
/// collider on obstacleLayers is in the way; with nothing under it, it falls until it lands.
/// </summary>
public class PushableObject : InteractableObject
{
	public Rigidbody attachedRigidbody;
	public Transform[] handles;
	public LayerMask obstacleLayers = ~0;

	/// <summary>
	/// How far below the block the ground is looked for.
	/// </summary>
	public float groundCheckDistance = 0.05f;

	/// <summary>
	/// The block is looked at this much smaller, so what it touches (the ground under it, a wall) is
	/// met rather than taken to be inside it.
	/// </summary>
	private const float ContactOffset = 0.01f;

	private Collider objectCollider;
	private float fallSpeed;
	private bool isFalling;

	private void Awake()
	{
		objectCollider = GetComponent<Collider>();
	}

	private void Update()
	{
		// Falls as a body under gravity would, however its body is set, until something is under it.
		isFalling = GetFreeDistance(Vector3.down, groundCheckDistance) >= groundCheckDistance;
		if (!isFalling)
		{
			fallSpeed = 0f;
			return;
		}

		fallSpeed += -Physics.gravity.y * GameTime.deltaTime;
		attachedRigidbody.MovePosition(transform.position + Vector3.down * GetFreeDistance(Vector3.down, fallSpeed * GameTime.deltaTime));
	}

	public bool IsFalling()
	{
		return isFalling;
	}

	/// <summary>
	/// Slides toward the position, as far as the way is free.
	/// </summary>
	public void MoveTo(Vector3 position)
	{
		Vector3 movement = position - transform.position;
		float distance = movement.magnitude;
		if (distance <= 0f)
		{
			return;
		}

		distance = GetFreeDistance(movement / distance, distance);
		attachedRigidbody.MovePosition(transform.position + movement.normalized * distance);
	}

	/// <summary>
	/// How far the block can go in the direction, up to maxDistance, before it meets a solid collider.
	/// </summary>
	private float GetFreeDistance(Vector3 direction, float maxDistance)
	{
		Bounds bounds = objectCollider.bounds;
		Vector3 halfExtents = bounds.extents - Vector3.one * ContactOffset;
		RaycastHit hit;
		if (Physics.BoxCast(bounds.center, halfExtents, direction, out hit, Quaternion.identity, maxDistance + ContactOffset, obstacleLayers, QueryTriggerInteraction.Ignore))
		{
			return Mathf.Max(0f, hit.distance - ContactOffset);
		}
		return maxDistance;
	}
}
