/*
 * Serializable counters of player actions and per-gadget use. Gameplay code increments them
 * through the game data's gameStatistics field.
 */
using System;

[Serializable]
public class GameStatistics
{
	// Currency.
	public int collectedCurrencyTotal;

	// User actions.
	public int upgradeCount;
	public int playerRevivalCount;

	public int destroyedEnemyCount;

	// Gadget usage counts.
	public int usageCount_YoyoBlast;

	public int usageCount_AeroBoots;
	/// <summary>
	/// Usage times are floats, unlike the integer counts, so fractional durations can accumulate.
	/// </summary>
	public float usageTime_IRIS;

	public int destroyedEnemyCount_YoyoBounce;
	public int blockCount_YoyoShield;

	public int stunnedEnemyCount_PawStrike;
	public int usageCount_PawSprint;
	public float usageTime_Camofur;

	public int destroyedEnemyCount_BakarPunch;
	public int destroyedWallCount_ArmorCharge;

	public int blockCount_PlasmaShield;
}
