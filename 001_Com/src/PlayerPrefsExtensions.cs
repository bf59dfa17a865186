using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed PlayerPrefs under the key as given: bool is kept as the int 1 or 0, int and float as
/// themselves and any other type as a string.
/// </summary>
public static class PlayerPrefsExtensions
{
	public static T Get<T>(string key, T defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;

		object value;
		if (typeof(T) == typeof(bool))
			value = PlayerPrefs.GetInt(key) != 0;
		else if (typeof(T) == typeof(int))
			value = PlayerPrefs.GetInt(key);
		else if (typeof(T) == typeof(float))
			value = PlayerPrefs.GetFloat(key);
		else
			value = Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
		return (T)value;
	}

	public static void Set<T>(string key, T value)
	{
		if (value is bool)
			PlayerPrefs.SetInt(key, (bool)(object)value ? 1 : 0);
		else if (value is int)
			PlayerPrefs.SetInt(key, (int)(object)value);
		else if (value is float)
			PlayerPrefs.SetFloat(key, (float)(object)value);
		else
			PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}
}
