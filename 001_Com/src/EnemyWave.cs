using System;
using UnityEngine;

/// <summary>
/// One wave of an EnemyWavesSpawner: the spawner deactivates every wave at its start, activates them
/// one at a time in order and goes on to the next when this one raises WaveClearedEvent. Subclasses
/// bring their enemies in on Activate, hide them on Deactivate and call OnWaveCleared once all of
/// them are gone.
/// </summary>
public class EnemyWave : MonoBehaviour
{
	public event Action WaveClearedEvent;

	public bool isCleared { get; private set; }

	public virtual void Activate()
	{
		// A wave brought in again has to be cleared again.
		isCleared = false;
	}

	public virtual void Deactivate()
	{
	}

	/// <summary>
	/// Marks the wave cleared and tells the spawner, once: a later call while already cleared does
	/// nothing, so the spawner never skips a wave.
	/// </summary>
	protected void OnWaveCleared()
	{
		if (isCleared)
			return;

		isCleared = true;

		if (WaveClearedEvent != null)
			WaveClearedEvent();
	}
}
