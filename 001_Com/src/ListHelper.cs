using System.Collections.Generic;
using UnityEngine;

public static class ListHelper
{
	/// <summary>
	/// Shuffles the list in place (Fisher-Yates).
	/// </summary>
	public static void Shuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T item = list[i];
			list[i] = list[j];
			list[j] = item;
		}
	}

	/// <summary>
	/// Picks count different elements of source at random, or all of them when count is larger.
	/// </summary>
	public static List<T> ChooseSet<T>(T[] source, int count)
	{
		var set = new List<T>(source);
		Shuffle(set);
		if (count < set.Count)
			set.RemoveRange(count, set.Count - count);
		return set;
	}
}
