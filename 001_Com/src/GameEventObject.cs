using System.Collections;
using UnityEngine;

/// <summary>
/// An in-game event that need to be invoked/triggered at certain scenario
/// </summary>
public abstract class GameEventObject : MonoBehaviour
{
	public bool playOneTimeOnly;

	public virtual void OnEventStarted() {}
	public virtual void OnEventEnded() {}

	/// <summary>
	/// Runs as a coroutine; the manager waits for it to finish before the next queued event.
	/// </summary>
	public abstract IEnumerator Play();
}
