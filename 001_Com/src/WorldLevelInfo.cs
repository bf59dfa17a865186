/*
 * Serializable records: one for a world and sub-level pair, and one for the range of levels in a
 * world.
 */
using UnityEngine;
using System;

[Serializable]
public class WorldLevel
{
	public int world;
	public int subLevel;

	public WorldLevel() {}

	public WorldLevel(int world, int subLevel)
	{
		this.world = world;
		this.subLevel = subLevel;
	}
}

[Serializable]
public class WorldLevelInfo
{
	public int world;
	public int startLevel;
	public int levelCount;

	public int lastLevel {
		get {
			// The range is inclusive; for example, a start of 11 with 10 levels gives a last level
			// of 20.
			return startLevel + levelCount - 1;
		}
	}
}
