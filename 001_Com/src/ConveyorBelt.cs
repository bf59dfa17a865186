/*
 * Moves the passengers that the ObjectCarrier base has collected along the transform's forward
 * axis each frame, and scrolls the belt texture by speed at the same time. Start first lets the
 * base subscribe to its trigger relays, then sets the texture tiling from length. OnLengthChanged
 * stretches the belt mesh and the trigger box to match length.
 */
using UnityEngine;

public class ConveyorBelt : ObjectCarrier {
	public Transform belt;
	public Renderer beltRenderer;
	public int length = 1;
	public float speed;
	public float extendedBeltTriggerLenght = 0.2f; // extend trigger collider lenght by this amount
	public float tilingMultiplier = 3f;
	public float tilingScrollSpeedMultiplier = -1f;
	public BoxCollider beltTriggerCollider;

	private Vector3 velocity;

	protected override void Start() {
		base.Start();
		InitializeBeltRenderer();
	}

	private void Update() {
		UpdateMovement();
		UpdateBeltRenderer();
	}

	private void UpdateMovement() {
		if(passengers == null || passengers.Count == 0) {
			return;
		}
		// One frame's displacement, shared by all passengers; e.g. speed 2 with a 0.05 s step
		// moves each passenger 0.1 units forward.
		velocity = transform.forward * speed * GameTime.deltaTime;
		for(int i = 0; i < passengers.Count; i++) {
			// Passengers destroyed while aboard are dropped here; i-- keeps the entry that
			// RemoveAt shifts into slot i from being skipped.
			if(passengers[i] == null) {
				passengers.RemoveAt(i);
				i--;
				continue;
			}
			passengers[i].Move(velocity);
		}
	}

	private void InitializeBeltRenderer() {
		Vector2 textureScale = beltRenderer.material.mainTextureScale;
		// Tiling grows with the belt, e.g. length 3 with multiplier 3 repeats the texture 9 times
		// along it.
		textureScale.y = length * tilingMultiplier;
		beltRenderer.material.mainTextureScale = textureScale;
	}

	private void UpdateBeltRenderer() {
		Vector2 textureOffset = beltRenderer.material.mainTextureOffset;
		textureOffset.y += speed * tilingScrollSpeedMultiplier * GameTime.deltaTime;
		beltRenderer.material.mainTextureOffset = textureOffset;
	}

	private void OnLengthChanged() {
		Vector3 beltScale = belt.localScale;
		beltScale.z = length;
		belt.localScale = beltScale;

		Vector3 triggerSize = beltTriggerCollider.size;
		triggerSize.z = (length + extendedBeltTriggerLenght) / (float)length;
		beltTriggerCollider.size = triggerSize;
		Vector3 triggerCenter = beltTriggerCollider.center;
		// Example: length 2 with extension 0.2 gives size.z 1.1 and center.z 0.05, so the back
		// face stays at -0.5 and only the front face moves out.
		triggerCenter.z = (triggerSize.z - 1f) / 2f;
		beltTriggerCollider.center = triggerCenter;
	}
}
