using UnityEngine;

public class LocalizationSettingsInitializer : MonoBehaviour {
    public bool overrideLanguageSetting = false;

    //Language will be overrided as this if override field is true.
    public string language = LocalizationManager.DefaultLanguage;

    private void Awake()
    {
        // ChangeLanguage ignores a name with no loaded table, so the current language then stays
        // in effect.
        string languageToLoad = overrideLanguageSetting ? language : GameSettingsManager.Get<string>(GameSettings.Field.Language);
        LocalizationManager.ChangeLanguage(languageToLoad);
    }
}
