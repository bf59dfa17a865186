/*
 * In Awake, switches LocalizationManager to the saved language setting, or to the inspector value
 * when overridden; ChangeLanguage ignores unknown languages.
 */
using UnityEngine;

public class LocalizationSettingsInitializer : MonoBehaviour
{
	public bool overrideLanguageSetting;
	public string language = "English";

	private void Awake()
	{
		string loadedLanguage = overrideLanguageSetting ? 
			language : GameSettingsManager.Get<string>(GameSettings.Field.Language);
		LocalizationManager.ChangeLanguage(loadedLanguage);
	}
}
