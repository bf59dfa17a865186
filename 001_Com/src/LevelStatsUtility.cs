using UnityEngine;

public static class LevelStatsUtility
{
	/// <summary>
	/// The stats of a level counted from 1: element level - 1 of the list. A level past the end
	/// takes the last element and one below 1 the first, so an upgrade beyond the listed levels
	/// keeps the best stats. Null only for an empty or missing list.
	/// </summary>
	public static T GetCurrentStats<T>(T[] statsList, int level) where T : LevelStats
	{
		if (statsList == null || statsList.Length == 0)
			return null;

		return statsList[Mathf.Clamp(level - 1, 0, statsList.Length - 1)];
	}
}
