/*
 * Daily rewards offered when the completed level count falls within min to max.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DailyRewardSet
{
	public int completedLevelCountMin = 0;
	/// <summary>
	/// -1 means the set has no upper limit.
	/// </summary>
	public int completedLevelCountMax = -1;
	public List<Reward> rewards = new List<Reward>();
}
