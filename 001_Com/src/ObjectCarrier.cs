/*
 * Tracks which entities stand on a platform through relayed trigger volumes and keeps an
 * ObjectCarrierPassenger component on each, for subclasses such as ConveyorBelt to move. Start
 * wires the relays' enter and exit events. Enter filters colliders and calls AddPassenger and
 * counts the overlap; exit lowers that count and calls RemovePassenger at zero. Disabling the
 * carrier removes its passengers and clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectCarrier : MonoBehaviour {
	public CollisionMessageRelay[] platformTriggers;
	public LayerMask passengerLayers = -1; // everything
	/// <summary>
	/// Shared with subclasses; entries can become null once their component is destroyed, so
	/// readers check for null.
	/// </summary>
	protected List<ObjectCarrierPassenger> passengers = new List<ObjectCarrierPassenger>();

	protected virtual void OnDisable() {
		if(passengers != null && passengers.Count > 0) {
			for(int i = 0; i < passengers.Count; i--, i++) { // for safe for statement
				RemovePassenger(passengers[i]);
			}
		}
		passengers.Clear();
	}

	protected virtual void Start() {
		foreach(CollisionMessageRelay platformTrigger in platformTriggers) {
			platformTrigger.TriggerEnterEvent += OnPlatformTriggerEnter;
			platformTrigger.TriggerExitEvent += OnPlatformTriggerExit;
		}
	}

	/// <summary>
	/// Returns this transform's existing list entry if there is one; otherwise it reuses a
	/// component already bound to this carrier or adds a new one.
	/// </summary>
	public ObjectCarrierPassenger AddPassenger(Transform passengerTransform) {
		for(int i = 0; i < passengers.Count; i++) {
			if(passengers[i] != null && passengers[i].transform == passengerTransform) {
				return passengers[i];
			}
		}
		ObjectCarrierPassenger passenger = null;
		ObjectCarrierPassenger[] components = passengerTransform.GetComponents<ObjectCarrierPassenger>();
		if(components != null) {
			foreach(var component in components) {
				if(component.carrier == this) {
					passenger = component;
					break;
				}
			}
		}
		// Refuses a component bound here but disabled, as RemovePassenger leaves it until the
		// deferred Destroy runs, instead of reusing it.
		if(passenger != null && !passenger.enabled) { // prevent overlapping object carrier
			return null;
		}
		else if(passenger == null) {
			passenger = passengerTransform.gameObject.AddComponent<ObjectCarrierPassenger>();
		}
		passenger.Initialize(this);
		passengers.Add(passenger);
		return passenger;
	}

	public void RemovePassenger(ObjectCarrierPassenger passenger) {
		if(passenger == null) {
			return;
		}
		passengers.Remove(passenger);
		// Destroy on a component takes effect later in the frame, so the component is also
		// disabled at once, which AddPassenger checks for.
		Destroy(passenger);
		passenger.enabled = false;
	}

	private void OnPlatformTriggerEnter(CollisionMessageRelay sender, Collider otherCollider) {
		// Trigger colliders, the carrier's own object, layers outside passengerLayers and objects
		// without an Entity are all ignored.
		if(otherCollider.isTrigger) {
			return;
		}
		if(otherCollider.gameObject == gameObject) {
			return;
		}
		if(!LayerHelper.ContainsLayer(passengerLayers, otherCollider.gameObject.layer)) {
			return;
		}
		Entity entity = otherCollider.GetComponent<Entity>();
		if(entity == null) {
			return;
		}
		ObjectCarrierPassenger passenger = AddPassenger(otherCollider.transform);
		if(passenger != null) {
			// Counting each enter keeps an entity inside two platform triggers aboard until it has
			// left both; e.g. two enters and one exit leave a count of 1.
			passenger.carrierTriggerEnterCount++;
		}
	}

	private void OnPlatformTriggerExit(CollisionMessageRelay sender, Collider otherCollider) {
		if(!LayerHelper.ContainsLayer(passengerLayers, otherCollider.gameObject.layer)) {
			return;
		}
		ObjectCarrierPassenger passenger = null;
		// Only the component bound to this carrier is used, so a passenger component of another
		// carrier on the same object is left alone.
		ObjectCarrierPassenger[] components = otherCollider.GetComponents<ObjectCarrierPassenger>();
		if(components != null) {
			foreach(var component in components) {
				if(component.carrier == this) {
					passenger = component;
					break;
				}
			}
		}
		if(passenger != null) {
			passenger.carrierTriggerEnterCount--;
			if(passenger.carrierTriggerEnterCount <= 0) {
				RemovePassenger(passenger);
			}
		}
	}
}
