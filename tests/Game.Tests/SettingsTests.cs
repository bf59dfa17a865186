/*
 * Tests the language and volume settings against the engine host, each test starting from a reset
 * host pointed at its own temporary data folder, which Dispose deletes. Restart resets the host
 * again but keeps that folder and reloads the localization tables, so a test can check what a
 * later launch reads back from PlayerPrefs. The two helpers build a localized Text and a
 * volume-bound AudioSource, each set up while its object is inactive and then activated.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The language and the volumes: chosen through the game's panel and settings, applied to every
/// localized text and audio source, and kept in PlayerPrefs for the next start.
/// </summary>
[Collection("Engine")]
public class SettingsTests : IDisposable
{
	/// <summary>
	/// The Guid gives every test instance its own folder, so prefs saved by one test do not carry
	/// into another.
	/// </summary>
	readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public SettingsTests()
	{
		Restart();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		LocalizationManager.Initialize();
		if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
	}

	/// <summary>A new start of the program on the same data folder, the tables read afresh.</summary>
	void Restart()
	{
		EngineHost.Reset();
		// Setting the same folder after each reset is what lets a Restart read what the previous
		// run stored.
		Application.persistentDataPath = dataFolder;
		EngineHost.buildScenes.AddRange(ProjectConstants.Scenes.AllScenes);
		LocalizationManager.Initialize();
	}

	static Text LocalizedText(string key, string text = "")
	{
		var label = new GameObject(key);
		// Unity delays Awake and OnEnable on an inactive object until it is activated, so the
		// localizer first runs with its key and starting text already set.
		label.SetActive(false);
		var textComponent = label.AddComponent<Text>();
		textComponent.text = text;
		label.AddComponent<UITextLocalizer>().key = key;
		label.SetActive(true);
		return textComponent;
	}

	static AudioSource BoundSource(GameSettings.Field field)
	{
		var audioObject = new GameObject(field.ToString());
		audioObject.SetActive(false);
		var binder = audioObject.AddComponent<AudioSettingsBinder>();
		binder.target = audioObject.AddComponent<AudioSource>();
		binder.volumeField = field;
		audioObject.SetActive(true);
		return binder.target;
	}

	[Fact]
	public void AnUnknownLanguageOrKeyLeavesTheTextsAsTheCodeShowsThem()
	{
		// The unknown language is stored before the initializer is created, and the test expects
		// English as the fallback.
		GameSettingsManager.Set(GameSettings.Field.Language, "Klingon");
		new GameObject("Localization").AddComponent<LocalizationSettingsInitializer>();

		Assert.Equal("English", LocalizationManager.currentLanguage);
		Assert.Equal("Settings", LocalizedText("TITLE_SETTINGS").text);
		// Unknown keys come back unchanged, while null and empty keys give null.
		Assert.Equal("NO_SUCH_KEY", LocalizationManager.Localize("NO_SUCH_KEY"));
		Assert.Null(LocalizationManager.Localize(null));
		Assert.Null(LocalizationManager.Localize(""));
	}

	[Fact]
	public void CsvCellsKeepQuotedCommasQuotesAndLineBreaks()
	{
		// The quoted cell holds a comma, doubled quotes and a newline, so it stays one cell. The
		// blank line yields no row, which gives 3 rows, and the trailing commas after B give two
		// empty cells.
		string[][] rows = new CsvParser().Parse(new StringReader("Key,English\r\nA,\"x, \"\"y\"\"\nz\"\r\n\r\nB,,\n"));

		Assert.Equal(3, rows.Length);
		Assert.Equal("x, \"y\"\nz", rows[1][1]);
		Assert.Equal(new[] { "B", "", "" }, rows[2]);
		Assert.Equal("Say \"ready\" to start", LocalizationManager.Localize("QUOTE", "English"));

		// A row with more cells than the header keeps the cells it has a language for.
		LocalizationManager.LoadLocalizationData(new TextAsset("Key,English\nEXTRA,One,Two\n"));
		Assert.Equal("One", LocalizationManager.Localize("EXTRA", "English"));

		// A header cell left empty names no language; the columns after it still load.
		LocalizationManager.LoadLocalizationData(new TextAsset("Key,English,,Malay\nGAP,One,x,Satu\n"));
		Assert.Equal("Satu", LocalizationManager.Localize("GAP", "Malay"));
	}

	[Fact]
	public void AVolumeSetInTheSettingsReachesItsSourcesAndIsKept()
	{
		AudioSource music = BoundSource(GameSettings.Field.MusicVolume);
		AudioSource sound = BoundSource(GameSettings.Field.SoundVolume);
		// Before any change, the defaults give music 0.2 and sound 1.
		Assert.Equal(0.2f, music.volume);

		// Only the source bound to MusicVolume follows this change.
		GameSettingsManager.Set(GameSettings.Field.MusicVolume, 0.5f);

		Assert.Equal(0.5f, music.volume);
		Assert.Equal(1f, sound.volume);
		Restart();
		Assert.Equal(0.5f, BoundSource(GameSettings.Field.MusicVolume).volume);
	}

	[Fact]
	public void PrefsKeepTypedValuesUnderTheirRawKeys()
	{
		Assert.False(GameSettingsManager.Get<bool>(GameSettings.Field.EnableCloudSync));
		PlayerPrefsExtensions.Set("ShouldCheckBundleUpdates", true);
		PlayerPrefsExtensions.Set("NextPromptRateAppTime", 1500000000.5.ToString());

		Restart();

		// A bool is kept as the int 1 under its plain key, and a double is kept as its text, which
		// parses back exactly.
		Assert.Equal(1, PlayerPrefs.GetInt("ShouldCheckBundleUpdates"));
		Assert.True(PlayerPrefsExtensions.Get("ShouldCheckBundleUpdates", false));
		Assert.True(PlayerPrefs.HasKey("NextPromptRateAppTime"));
		Assert.Equal(1500000000.5, double.Parse(PlayerPrefsExtensions.Get<string>("NextPromptRateAppTime", "0")));
		// A key that was never written returns the default passed in.
		Assert.True(PlayerPrefsExtensions.Get("ShouldPromptRateApp", true));
	}
}
