using UnityEngine;

/// <summary>
/// Mapping between ranges, and wrapping into a range whose ends meet (as for a looping list): a
/// wrapped value lies in [min, max), and an empty range (min == max) gives min.
/// </summary>
public static class MathHelper {
	public static float Map (float value, float inMin, float inMax, float outMin, float outMax) {
		return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
	}

	public static float Wrap (float value, float min, float max) {
		float range = max - min;
		if (range <= 0f) return min;

		float offset = (value - min) % range;
		if (offset < 0f) offset += range;
		return min + offset;
	}

	public static int Wrap (int value, int min, int max) {
		int range = max - min;
		if (range <= 0) return min;

		int offset = (value - min) % range;
		if (offset < 0) offset += range;
		return min + offset;
	}

	/// <summary>
	/// Interpolates by t (clamped to 0..1) the shorter way round, across the seam if that is shorter.
	/// </summary>
	public static float WrapLerp (float from, float to, float min, float max, float t) {
		float range = max - min;
		float delta = to - from;
		if (range > 0f) {
			delta = Wrap(delta, -range / 2f, range / 2f);
		}
		return Wrap(from + delta * Mathf.Clamp01(t), min, max);
	}

	/// <summary>
	/// The distance between a and b the shorter way round; never negative.
	/// </summary>
	public static float GetWrapDistance (float a, float b, float min, float max) {
		float range = max - min;
		if (range <= 0f) return Mathf.Abs(a - b);

		float distance = Wrap(Mathf.Abs(a - b), 0f, range);
		return Mathf.Min(distance, range - distance);
	}
}
