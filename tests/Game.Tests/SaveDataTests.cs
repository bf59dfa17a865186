/*
 * Gives each test its own temporary data folder. The constructor points
 * Application.persistentDataPath there and starts the first scene, whose GameDataManager loads or
 * creates GameData.dat. Calling Start again within a test models a restart, after which
 * GameDataManager.gameData refers to a newly read object. Dispose resets the engine and then
 * deletes the folder with everything in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The player's progress as the game keeps it: GameData.dat under the data folder, made from the
/// default data on a first start, saved, read back after a restart.
/// </summary>
[Collection("Engine")]
public class SaveDataTests : IDisposable
{
	/// <summary>
	/// A GUID in the name gives every test instance an empty folder of its own.
	/// </summary>
	readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	string SaveFile { get { return Path.Combine(dataFolder, "GameData.dat"); } }

	public SaveDataTests()
	{
		Start();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
	}

	/// <summary>A start of the program: its first scene, which holds the data manager.</summary>
	void Start()
	{
		// The reset comes before the data path is set and the scenes are registered, so a repeated
		// call starts from nothing, as a relaunch would.
		EngineHost.Reset();
		Application.persistentDataPath = dataFolder;
		Scenes.Register();
		EngineHost.Start(Program.FirstScene);
	}

	[Fact]
	public void ProgressOfANewPlayerIsSavedAndReadBackAfterARestart()
	{
		GameData data = GameDataManager.gameData;
		Assert.True(File.Exists(SaveFile));
		Assert.Equal(0, data.currency);
		Assert.Equal(3, data.GetPlayerStatsData(CharacterId.Ali).hpMax);

		data.AddCurrency(500);
		data.SetLevelRecord(1, 2, 1200);
		// OnApplicationQuit is sent by hand, as on a real quit, so the changes are on disk before
		// the next Start reads them into a new GameData.
		Object.FindObjectOfType<GameDataManager>().SendMessage("OnApplicationQuit");
		Start();

		Assert.NotSame(data, GameDataManager.gameData);
		Assert.Equal(500, GameDataManager.gameData.currency);
		Assert.Equal(1200, GameDataManager.gameData.GetLevelRecord(1).score);
		Assert.True(GameDataManager.gameData.IsLevelCompleted(1));
	}

	[Fact]
	public void ACorruptSaveIsReplacedByTheDefaultsAndClearsThePrefs()
	{
		EngineHost.Reset();
		// The constructor already wrote a valid save. Overwriting it with plain text makes the
		// next Start meet an unreadable file.
		File.WriteAllText(SaveFile, "not a save");
		PlayerPrefs.SetString("Language", "Malay");

		Start();

		Assert.Equal(3, GameDataManager.gameData.GetPlayerStatsData(CharacterId.Bakar).hpMax);
		// Reading a corrupt save also deletes the Language pref. A further Start still loads a
		// complete GameData.
		Assert.False(PlayerPrefs.HasKey("Language"));
		GameData reset = GameDataManager.gameData;
		Start();
		Assert.NotSame(reset, GameDataManager.gameData);
		Assert.NotNull(GameDataManager.gameData.GetPlayerStatsData(CharacterId.Comot));
	}

	[Fact]
	public void AnXmlSaveThatFailsLeavesTheFileAsItWas()
	{
		string file = Path.Combine(dataFolder, "BundleInfo.xml");
		DataSerializer.SerializeXmlToFile(new List<AssetBundleVersionInfo> { new AssetBundleVersionInfo("level_bundle_1", 1) }, file);
		// The second bundle name holds a control character that XML cannot carry, so that write
		// fails. The file must still hold the first list.
		DataSerializer.SerializeXmlToFile(new List<AssetBundleVersionInfo> { new AssetBundleVersionInfo("level\u0001bundle", 2) }, file);

		Assert.Equal("level_bundle_1", DataSerializer.DeserializeXmlFromFile<List<AssetBundleVersionInfo>>(file)[0].bundleName);
	}

	[Fact]
	public void TheInfoTablesLoadAndFollowTheSave()
	{
		Assert.Equal("Yoyo", PlayerInfoManager.GetPlayerInfo(CharacterId.Ali).weaponId);
		Assert.Equal(3, GadgetInfoManager.GetPlayerGadgetInfo(CharacterId.Bakar).Count);
		Assert.Equal("Code Droid", EnemyInfoManager.GetEnemyInfo(EnemyId.CodeDroid).name);
		Assert.Equal("Reach the exit.", LevelInfoManager.LoadLevelInfo(1).objective);
		Assert.Equal(75f, LevelInfoManager.GetLevelResultBenchmark(2).clearTime);

		UpgradeItem_Weapon weapon = UpgradeItemInfoManager.LoadUpgradeItem_Weapon("CombatGlove");
		Assert.Equal(CharacterId.Bakar, weapon.playerId);
		Assert.Equal(1, weapon.currentLevel);
		// A new save holds no currency, so the glove cannot be upgraded until its upgradeCost is
		// added.
		Assert.False(weapon.CanUpgrade());
		GameDataManager.gameData.AddCurrency(weapon.upgradeCost);
		Assert.True(weapon.CanUpgrade());

		// All gadgets are unlocked first, so DashPaws loads at level 1 with its display name.
		GameDataManager.UnLockAllGadgets();
		UpgradeItem_Gadget gadget = UpgradeItemInfoManager.LoadUpgradeItem_Gadget(GadgetId.DashPaws);
		Assert.Equal(1, gadget.currentLevel);
		Assert.Equal("Dash Paws", gadget.currentName);
	}
}
