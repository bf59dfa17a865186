/*
 * Tracks a player's level and total experience on a quadratic curve: reaching level n needs 10 ×
 * n² total exp. Levels are clamped to the range 1 to 9999.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerLevelStats
{
	public const int BaseLevel = 1;
	public const int LevelMax = 9999;

	public const int BaseExp = 10;

	public const float LevelCurveExponent = 2;

	private int _level = BaseLevel;
	public int level {
		get {
			return _level;
		}
		set {
			_level = Mathf.Clamp(value, BaseLevel, LevelMax);
		}
	}

	private int _exp = BaseExp;
	public int exp {
		get {
			return _exp;
		}
		set {
			_exp = value;
		}
	}

	public int GetExpToLevel(int targetLevel)
	{
		// For example, level 3 needs 10 × 9 = 90 exp, and level 4 needs 160.
		return Mathf.RoundToInt(BaseExp * Mathf.Pow(targetLevel, LevelCurveExponent));
	}

	public float GetExpProgressToNextLevel()
	{
		int expToNextLevel = GetExpToLevel (level + 1);
		int expToCurrentLevel = GetExpToLevel (level);
		// Gives progress within the current level; at level 3 with 125 exp it is (125 − 90) / (160
		// − 90) = 0.5.
		return (float)(exp - expToCurrentLevel) / (float)(expToNextLevel - expToCurrentLevel);
	}

	public bool IncreaseExp(int expGained)
	{
		int previousLevel = level;

		exp += expGained;
		// Checked on every step too, so a large gain stops at LevelMax, where the setter clamps it.
		if (level < LevelMax) {
			// One gain can cross several levels. For example, at level 1 with 10 exp, gaining 150
			// reaches 160, which is exactly level 4.
			while (level < LevelMax && exp >= GetExpToLevel (level + 1)) {
				level += 1;
			}
		}

		// Returns true when level increased.
		return level > previousLevel;
	}

	public void SetLevel(int level)
	{
		this.level = level;
		// Exp is set to the threshold of the clamped level, so progress toward the next level
		// starts at zero.
		this.exp = GetExpToLevel (this.level);
	}
}
