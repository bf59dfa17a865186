/*
 * Reads and writes game settings in PlayerPrefs, keyed by the field's enum name, and raises
 * SettingsFieldUpdatedEvent after each Set so bound components can refresh.
 */
using System;
using UnityEngine;

public static class GameSettingsManager {
    public static event Action<GameSettings.Field> SettingsFieldUpdatedEvent;

	public static T Get<T> (GameSettings.Field field) where T:IConvertible {
		object defaultValue = null;
		// Falls back to the default registered in GameSettings, or default(T) if none; the cast at
		// the return throws when the registered default is not exactly a T.
		if (!GameSettings.defaultValues.TryGetValue(field, out defaultValue)) {
			defaultValue = default(T);
		}
		return PlayerPrefsExtensions.Get<T>(field.ToString(), (T)defaultValue);
	}

	public static T Get<T> (GameSettings.Field field, T defaultValue) where T:IConvertible {
		return PlayerPrefsExtensions.Get<T>(field.ToString(), defaultValue);
	}
	
	public static void Set<T> (GameSettings.Field field, T value) where T:IConvertible {
		// The value is stored before the event fires, so handlers that call Get read the new
		// value.
		PlayerPrefsExtensions.Set<T>(field.ToString(), value);
	    if (SettingsFieldUpdatedEvent != null) {
	        SettingsFieldUpdatedEvent(field);
	    }
	}
}
