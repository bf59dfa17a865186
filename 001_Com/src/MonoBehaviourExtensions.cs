using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
	/// <summary>
	/// A routine for StartCoroutine that waits delay seconds of scaled time, then runs the callback:
	/// StartCoroutine(this.WaitFor(1f, () => ...)). Stopping the coroutine, or deactivating the
	/// behaviour's object, before then skips the callback.
	/// </summary>
	public static IEnumerator WaitFor(this MonoBehaviour behaviour, float delay, Action callback)
	{
		yield return new WaitForSeconds(delay);

		if (callback != null)
			callback();
	}
}
