/*
 * Looks up an upgrade's name, description and icon for a level from parallel arrays, with level 1
 * at index 0.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UpgradeItemInfo
{
	public string[] names;
	public string[] descriptions;
	public string[] icons;

	public virtual string GetName(int level)
	{
		// Levels out of range clamp to the nearest entry. For example, level 0 gives index 0, and
		// level 7 with 5 names gives the last one.
		int index = Mathf.Clamp(level-1, 0, names.Length - 1);
		return names[index];
	}

	public string GetDescription(int level)
	{
		int index = Mathf.Clamp(level-1, 0, descriptions.Length - 1);
		return descriptions[index];
	}

	public string GetIcon(int level)
	{
		int index = Mathf.Clamp(level-1, 0, icons.Length - 1);
		return icons[index];
	}
}
