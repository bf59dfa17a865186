/*
 * Marks an object as carried by one ObjectCarrier and counts how many of that carrier's triggers
 * hold it. It applies the carrier's displacement by shifting the position directly, and disabling
 * it detaches it from the carrier.
 */
using UnityEngine;

public class ObjectCarrierPassenger : MonoBehaviour {
	public int carrierTriggerEnterCount;

	public ObjectCarrier carrier { get; private set; }

	private void OnDisable() {
		RemoveFromCarrier();
	}

	public void Initialize(ObjectCarrier carrier) {
		this.carrier = carrier;
	}

	public void RemoveFromCarrier() {
		if(carrier != null) {
			carrier.RemovePassenger(this);
		}
	}

	public virtual void Move(Vector3 positionDelta) {
		transform.position += positionDelta;
	}
}
