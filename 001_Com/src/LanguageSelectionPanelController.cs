/*
 * Handles the first language choice. The first selection saves the language, applies it, sets the
 * PlayerPrefs flag that IsLanguageSelected reads, and loads the Title scene. isSelected makes any
 * further clicks on this panel do nothing.
 */
using UnityEngine;

public class LanguageSelectionPanelController : MonoBehaviour
{
    private const string KeyIsLanguageSelected = "IsLanguageSelected";
    bool isSelected;

    public void SelectLangauge(LanguageSelector selector)
    {
        if (isSelected)
            return;

        isSelected = true;

        // Save language setting
        GameSettingsManager.Set(GameSettings.Field.Language, selector.language);

        // Set game language
        LocalizationManager.ChangeLanguage(selector.language);

        // Mark as selection made
        PlayerPrefsExtensions.Set(KeyIsLanguageSelected, true);

        GameSceneManager.GoToScene("Title", false);
    }

    public static bool IsLanguageSelected()
    {
        return PlayerPrefsExtensions.Get(KeyIsLanguageSelected, false);
    }
}
