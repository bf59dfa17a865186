using System;

/// <summary>
/// Base of the per-level stats of a gadget or weapon. Each subclass is one element of an
/// inspector array, the first element for level 1; see LevelStatsUtility.GetCurrentStats.
/// </summary>
[Serializable]
public class LevelStats
{
}
