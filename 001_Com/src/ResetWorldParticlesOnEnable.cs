/*
 * Whenever this component is enabled, clears the target's live particles so no leftovers from
 * before it was disabled remain.
 */
using UnityEngine;

public class ResetWorldParticlesOnEnable : MonoBehaviour {
	public ParticleSystem target;

	private void OnEnable() {
		target.Clear();
	}
}
