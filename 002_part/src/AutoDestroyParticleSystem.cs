/*
 * Destroys its GameObject after the particle system's duration in seconds from Awake, using the
 * sibling ParticleSystem if none is set.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestroyParticleSystem : MonoBehaviour
{
	public ParticleSystem targetParticleSystem;

	private void Awake()
	{
		if (targetParticleSystem == null)
		{
			targetParticleSystem = GetComponent<ParticleSystem>();
		}

		Destroy(gameObject, targetParticleSystem.duration);
	}
}
