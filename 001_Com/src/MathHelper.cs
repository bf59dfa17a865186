using UnityEngine;

public static class MathHelper
{
	/// <summary>
	/// Maps value from inMin..inMax onto outMin..outMax on the same line, unclamped: 0.5 from 0..1
	/// onto 10..20 gives 15.
	/// </summary>
	public static float Map(float value, float inMin, float inMax, float outMin, float outMax)
	{
		return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
	}

	/// <summary>
	/// Wraps value into [min, max): 7 in 0..5 gives 2 and -1 gives 4. A range of zero gives min.
	/// </summary>
	public static float Wrap(float value, float min, float max)
	{
		float range = max - min;
		if (range == 0f)
			return min;
		return value - range * Mathf.Floor((value - min) / range);
	}

	public static int Wrap(int value, int min, int max)
	{
		int range = max - min;
		if (range == 0)
			return min;
		int offset = (value - min) % range;
		return (offset < 0 ? offset + range : offset) + min;
	}

	/// <summary>
	/// Moves from toward to by t along the shorter way around the wrap, e.g. from 290 to -290 in
	/// -300..300 goes 20 across the seam.
	/// </summary>
	public static float WrapLerp(float from, float to, float min, float max, float t)
	{
		float range = max - min;
		float difference = Wrap(to - from, -range / 2f, range / 2f);
		return Wrap(from + difference * t, min, max);
	}

	/// <summary>
	/// The non-negative distance between a and b the shorter way around the wrap.
	/// </summary>
	public static float GetWrapDistance(float a, float b, float min, float max)
	{
		return Mathf.Abs(Wrap(b - a, -(max - min) / 2f, (max - min) / 2f));
	}
}
