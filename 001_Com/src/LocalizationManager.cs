using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds one key-to-text table per language column, read from every CSV under
/// Resources/LocalizationData.
/// </summary>
public static class LocalizationManager {
	public static event Action<string> LanguageChangedEvent;
	public const string DefaultLanguage = "English";
	private const string LocalizationDataInResources = "LocalizationData";
    private const string KeyHeader = "Key";

	public static List<string> languages { get; private set; }
	public static Dictionary<string, Dictionary<string, string>> localizationTable { get; private set; }

	/// <summary>
	/// The current setting language
	/// </summary>
	public static string currentLanguage { get; private set; }

	/// <summary>
	/// The first use of any member loads all tables.
	/// </summary>
	static LocalizationManager () {
		languages = new List<string>();
		localizationTable = new Dictionary<string, Dictionary<string, string>>();

		Initialize();
	}

	/// <summary>
	/// Initialize this instance. Default language and custom languages are loaded.
	/// </summary>
	public static void Initialize () {
		// Reinitializing drops every table, including ones loaded later by path.
		languages = new List<string>();
		localizationTable = new Dictionary<string, Dictionary<string, string>>();

		//Auto-load localization data from the Resources folder.
		TextAsset[] localizationDataAssets = Resources.LoadAll<TextAsset>(LocalizationDataInResources);
		if (localizationDataAssets != null) {
			foreach (TextAsset localizationDataAsset in localizationDataAssets) {
				LoadLocalizationData(localizationDataAsset);
			}
		}

		//Initialize default language as English
		AddLanguage(DefaultLanguage);
		// English is always added, even if no file has an English column, so currentLanguage is
		// set after this. Its keys then localize to themselves.
		ChangeLanguage(DefaultLanguage);
	}

    /// <summary>
    /// Load localization data from a localization table CSV file where first line is the headers. 
	/// First column header should be: Key
    /// </summary>
    /// <param name="dataPathInResources">Data path in resources. Use / as folder sperator. Do not include file extension.</param>
    public static void LoadLocalizationData(string dataPathInResources) {
        TextAsset dataAsset = Resources.Load<TextAsset>(dataPathInResources);
        if (dataAsset != null) {
	        LoadLocalizationData(dataAsset);
        }
    }

	/// <summary>
	/// Load localization data from a localization table CSV TextAsset where first line is the headers. 
	/// First column header should be: Key
	/// </summary>
	public static void LoadLocalizationData(TextAsset dataAsset) {
		using(StringReader stringReader = new StringReader(dataAsset.text)) {

			CsvParser parser = new CsvParser();
			string[][] localizationData = parser.Parse(stringReader);

			string[] contentHeaders = null;

			// Empty files are skipped.
			if (localizationData == null || localizationData.Length == 0) return;

			//Take the contentHeaders from the first line of the localization data file as content types
			contentHeaders = localizationData[0];

			// Needs the Key column plus at least one language column.
			if (contentHeaders == null || contentHeaders.Length <= 1) return;

			//check if first column header is "Key". If it's not the case, skip this file.
			if (contentHeaders[0] != KeyHeader) {
				Debug.LogWarning("The header of first column should be: "+KeyHeader);
				return;
			}

			// Header cells become language names, e.g. "Key,English,French" adds English and
			// French.
			for (int i = 1; i < contentHeaders.Length; i++) {
				AddLanguage(contentHeaders[i]);
			}

			//each following line is a localization entry of this spreadsheet file
			for (int j = 1; j < localizationData.Length; j++) {
				string[] contentEntry = localizationData[j];
				string key = contentEntry[0];
				// Rows with a blank key are skipped, e.g. spacer rows.
				if (string.IsNullOrEmpty(key)) continue;

				//only read values after the key column
				for (int k = 1; k < contentEntry.Length && k < contentHeaders.Length; k++) {
					string content = contentEntry[k];
					string column = contentHeaders[k];
					// A column without a language name has no table (AddLanguage skipped it).
					if (string.IsNullOrEmpty(column)) continue;
					// A later row or file with the same key and language overwrites the earlier
					// text.
					localizationTable[column][key] = content;
				}
			}
		}		
	}

	/// <summary>
	/// Determines whether the current localization has the specified key.
	/// </summary>
	/// <param name="key">Key.</param>
	public static bool HasKey (string key) {
		return HasKey(key, currentLanguage);
	}

	/// <summary>
	/// Determines whether the localization has the specified key and language.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="language">Language.</param>
	public static bool HasKey (string key, string language) {
		Dictionary<string, string> localizationDictionary = null;
		if (localizationTable.TryGetValue(language, out localizationDictionary)) {
			return localizationDictionary.ContainsKey(key);
		}

		return false;

	}

	/// <summary>
	/// Localize text as a string with the specific key in current language setting.
	/// </summary>
	/// <returns>The localized content.</returns>
	/// <param name="key">Key.</param>
	public static string Localize (string key) {
		return Localize(key, currentLanguage);
	}

	/// <summary>
	/// Localize text as a string with the specific key and language.
	/// </summary>
	/// <returns>The localized content.</returns>
	/// <param name="key">Key.</param>
	/// <param name="language">Language.</param>
	public static string Localize (string key, string language) {
		if (string.IsNullOrEmpty(key))
			return null;

		// Falls through to return the key itself when the language or key is missing, so an absent
		// entry shows as its key.
		if (HasLanguage(language)) {
			Dictionary<string, string> localizationDictionary = null;
			if (localizationTable.TryGetValue(language, out localizationDictionary)) {
				string localizedContent = null;
				if  (localizationDictionary.TryGetValue(key, out localizedContent)) {
					return localizedContent;	
				}
			}
		}

		//fallback to return the key itself when fail to find the localized content
		return key;
	}

	/// <summary>
	/// Add a new custom language.
	/// </summary>
	static public void AddLanguage (string language) {
		// Null, empty and duplicate names are ignored; an existing table is kept.
		if (string.IsNullOrEmpty(language)) return;
		if (languages.Contains(language)) return;
		languages.Add(language);
		
		if (!localizationTable.ContainsKey(language)) {
			localizationTable[language] = new Dictionary<string, string>();
		}
	}

	/// <summary>
	/// Determines whether the localization manager has the specified language.
	/// </summary>
	public static bool HasLanguage (string language) {
		return languages.Contains(language);
	}

	/// <summary>
	/// Change to a specific language from the existing language list.
	/// </summary>
	public static void ChangeLanguage (string language) {
		// The event fires only on an actual change to a known language; an unknown name is ignored
		// silently.
		if (language == currentLanguage) return;

		if (HasLanguage(language)) {
			currentLanguage = language;
		    Action<string> handler = LanguageChangedEvent;
		    if (handler != null) handler(currentLanguage);
		}
	}
}
