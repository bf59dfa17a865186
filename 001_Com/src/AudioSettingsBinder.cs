/*
 * Keeps an AudioSource's volume in step with one float game setting: applies the stored value on
 * Awake, then again whenever that same field is set.
 */
using UnityEngine;

public class AudioSettingsBinder : MonoBehaviour {
	public AudioSource target;
	public GameSettings.Field volumeField;
	
	void Awake () {
		GameSettingsManager.SettingsFieldUpdatedEvent += OnSettingsFieldUpdated;
		OnSettingsFieldUpdated(volumeField);
	}
	
	void OnDestroy () {
		// The event is static, so without this it would keep calling this destroyed component.
		GameSettingsManager.SettingsFieldUpdatedEvent -= OnSettingsFieldUpdated;
	}

	private void OnSettingsFieldUpdated(GameSettings.Field field) {
		if (field == volumeField) {
			target.volume = GameSettingsManager.Get<float>(volumeField);
		}
	}
}
