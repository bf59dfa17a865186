using UnityEngine;

public static class RandomHelper
{
	/// <summary>
	/// Picks an index with a chance proportional to its weight: for 0.5 and 1.5 the second comes
	/// three times as often. Zero weights are never picked unless all are zero, which picks index 0.
	/// </summary>
	public static int ChooseProbability(float[] weights)
	{
		float total = 0f;
		for (int i = 0; i < weights.Length; i++)
			total += weights[i];

		float point = Random.value * total;
		for (int i = 0; i < weights.Length; i++)
		{
			if (weights[i] > 0f && point <= weights[i])
				return i;
			point -= weights[i];
		}
		return total > 0f ? weights.Length - 1 : 0;
	}
}
