/*
 * Destroys its game object once the particle system's duration has passed, counted from Awake.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestroyParticleSystem : MonoBehaviour {
	public ParticleSystem targetParticleSystem;
	
	void Awake () {
		if (targetParticleSystem == null) {
			targetParticleSystem = GetComponent<ParticleSystem>();
		}
		// Duration is one cycle; looping is not waited for.
		Destroy(gameObject, targetParticleSystem.duration);
	}
}
