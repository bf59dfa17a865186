/*
 * Holds translated strings loaded from CSV text assets, keyed first by language and then by string
 * key, plus the current language. The static constructor runs Initialize on first use, which loads
 * every asset under the LocalizationData resource folder, registers and selects English, and fires
 * LanguageChangedEvent. Lookups fall back to returning the key itself when no translation exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public static class LocalizationManager
{
	public const string DefaultLanguage	= "English";
	
	private const string LocalizationDataInResources	= "LocalizationData";
	private const string KeyHeader						= "Key";

	static LocalizationManager()
	{
		Initialize();
	}

	public static event Action<string> LanguageChangedEvent;
	
	private static List<string> _languages = new List<string>();
	public static List<string> languages
	{
		get { return _languages; }
		private set { _languages = value; }
	}
	
	private static Dictionary<string, Dictionary<string, string>> _localizationTable = new Dictionary<string, Dictionary<string,string>>();
	public static Dictionary<string, Dictionary<string, string>> localizationTable
	{
		get { return _localizationTable; }
		private set { _localizationTable = value; }
	}
	
	public static string currentLanguage { get; private set; }

	/// <summary>
	/// Rebuilds both tables from scratch; if the current language is already English,
	/// ChangeLanguage returns early and no event fires.
	/// </summary>
	public static void Initialize()
	{
		languages = new List<string>();
		localizationTable = new Dictionary<string, Dictionary<string, string>>();

		TextAsset[] textAssets = Resources.LoadAll<TextAsset>(LocalizationDataInResources);
		if (textAssets != null)
		{
			foreach (TextAsset asset in textAssets)
			{
				LoadLocalizationData(asset);
			}
		}

		AddLanguage(DefaultLanguage);
		ChangeLanguage(DefaultLanguage);
	}
	
	public static void LoadLocalizationData(string dataPathInResources)
	{
		var textAsset = Resources.Load<TextAsset>(dataPathInResources);
		if (textAsset != null)
		{
			LoadLocalizationData(textAsset);
		}
	}

    /// <summary>
    /// Expects a header row starting with Key, followed by one language name per column; each later
    /// row is a key and its translations in column order. Example: header Key,English,French and
    /// row hello,Hello,Bonjour sets the French entry for hello to Bonjour. Rows with an empty key
    /// are skipped, and a key seen again, in this or another asset, overwrites the earlier value.
    /// </summary>
    public static void LoadLocalizationData(TextAsset dataAsset)
    {
		using (StringReader reader = new StringReader(dataAsset.text))
		{
			CsvParser parser = new CsvParser();
			string[][] parsedData = parser.Parse(reader);
			string[] headerLine = null;

			if (parsedData == null || parsedData.Length == 0)
				return;
			
			headerLine = parsedData[0];
			
			if (headerLine == null || headerLine.Length <= 1)
				return;

			if (headerLine[0] != KeyHeader)
			{
				Debug.LogWarning("The header of first column should be: " + KeyHeader);
				return;
			}

			// Languages are registered before any row is read, so the inner dictionary for every
			// column exists when it is written.
			for (int i = 1; i < headerLine.Length; ++i)
			{
				AddLanguage(headerLine[i]);
			}

			for (int i = 1; i < parsedData.Length; ++i)
			{
				string[] line = parsedData[i];
				string key = line[0];
				if (string.IsNullOrEmpty(key))
					continue;

				for (int j = 1; j < line.Length; ++j)
				{
					string value = line[j];
					string language = headerLine[j];
					localizationTable[language][key] = value;
				}
			}
		}
    }

	public static bool HasKey(string key)
	{
		return HasKey(key, currentLanguage);
	}
	
	public static bool HasKey(string key, string language)
	{
		Dictionary<string, string> table = null;
		return (localizationTable.TryGetValue(language, out table) && table.ContainsKey(key));
	}

	public static string Localize(string key)
	{
		return Localize(key, currentLanguage);
	}

	/// <summary>
	/// Returns null for an empty key and the key itself when the language or translation is
	/// missing, so callers use HasKey to tell a real translation from the fallback.
	/// </summary>
	public static string Localize(string key, string language)
	{	
		if (string.IsNullOrEmpty(key))
			return null;

		if (HasLanguage(language))
		{
			Dictionary<string, string> table = null;
			if (localizationTable.TryGetValue(language, out table))
			{
				string value = null;
				if (table.TryGetValue(key, out value))
				{
					return value;
				}
			}
		}

		return key;
	}

	public static void AddLanguage(string language)
	{
		if (string.IsNullOrEmpty(language))
		{
			return;
		}

		if (languages.Contains(language))
		{
			return;
		}
		
		languages.Add(language);
		
		if (!localizationTable.ContainsKey(language))
		{
			localizationTable[language] = new Dictionary<string, string>();
		}
	}
	
	public static bool HasLanguage(string language)
	{
		return languages.Contains(language);
	}
	
	public static void ChangeLanguage(string language)
	{
		if (language == currentLanguage)
			return;
		
		if (!HasLanguage(language))
			return;
		
		currentLanguage = language;
		
		if (LanguageChangedEvent != null)
		{
			LanguageChangedEvent(currentLanguage);
		}
	}
}
