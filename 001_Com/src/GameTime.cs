using UnityEngine;

/// <summary>
/// The engine's frame times, with a cap on each step so a long frame (a hitch or a return
/// from the background) moves things no further than MaxDeltaTime.
/// </summary>
public static class GameTime
{
	public const float MaxDeltaTime = 0.1f;

	public static float deltaTime
	{
		get { return ClampDeltaTime(Time.deltaTime); }
	}

	public static float unscaledDeltaTime
	{
		get { return ClampDeltaTime(Time.unscaledDeltaTime); }
	}

	public static float ClampDeltaTime(float deltaTime)
	{
		return Mathf.Min(deltaTime, MaxDeltaTime);
	}
}
