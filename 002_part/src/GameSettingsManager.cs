/*
 * Reads and writes settings in player preferences under each field's enum name, and announces
 * every Set through SettingsFieldUpdatedEvent so listeners can react.
 */
using UnityEngine;

public static class GameSettingsManager
{
	public static event System.Action<GameSettings.Field> SettingsFieldUpdatedEvent;

	public static T Get<T>(GameSettings.Field field) where T : System.IConvertible
	{
		object defVal;
		if (!GameSettings.defaultValues.TryGetValue(field, out defVal))
			defVal = default(T);
		return PlayerPrefsExtensions.Get(field.ToString(), (T)defVal);
	}
	
	public static T Get<T>(GameSettings.Field field, T defaultValue) where T : System.IConvertible
	{
		return PlayerPrefsExtensions.Get(field.ToString(), defaultValue);
	}
	
	public static void Set<T>(GameSettings.Field field, T value) where T : System.IConvertible
	{
		PlayerPrefsExtensions.Set(field.ToString(), value);
		
		if (SettingsFieldUpdatedEvent != null)
		{
			SettingsFieldUpdatedEvent(field);
		}
	}
}
