using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The player's progress as the game keeps it: GameData.dat under the data folder, made from the
/// default data on a first start, saved, read back after a restart and reset from the debug panel.
/// </summary>
[Collection("Engine")]
public class SaveDataTests : IDisposable
{
	readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	string SaveFile { get { return Path.Combine(dataFolder, "GameData.dat"); } }

	public SaveDataTests()
	{
		Start();
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}

	/// <summary>A start of the program: a Title scene with the data manager and the debug panel.</summary>
	void Start()
	{
		EngineHost.Reset();
		Application.persistentDataPath = dataFolder;
		EngineHost.buildScenes.AddRange(ProjectConstants.Scenes.AllScenes);
		EngineHost.sceneBuilders["Title"] = () =>
		{
			new GameObject("GameDataManager").AddComponent<GameDataManager>();
			new GameObject("DebugPanel").AddComponent<DebugPanelController>();
		};
		EngineHost.Start("Title");
	}

	static void RunUntilSceneReloaded()
	{
		Assert.True(EngineHost.RunUntil(() => !GameSceneManager.IsTransitioning(), 100));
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
		Object.FindObjectOfType<GameDataManager>().SendMessage("OnApplicationQuit");
		Start();

		Assert.NotSame(data, GameDataManager.gameData);
		Assert.Equal(500, GameDataManager.gameData.currency);
		Assert.Equal(1200, GameDataManager.gameData.GetLevelRecord(1).score);
		Assert.True(GameDataManager.gameData.IsLevelCompleted(1));
	}

	[Fact]
	public void TheDebugPanelsResetBringsBackTheDefaultsAndUnlockTheDebugData()
	{
		GameDataManager.gameData.AddCurrency(500);
		GameDataManager.gameData.SetLevelRecord(1, 3, 900);
		GameDataManager.Save();

		Object.FindObjectOfType<DebugPanelController>().Reset();
		RunUntilSceneReloaded();
		Start();

		Assert.Equal(0, GameDataManager.gameData.currency);
		Assert.Null(GameDataManager.gameData.GetLevelRecord(1));
		Assert.Equal("Title", SceneManager.GetActiveScene().name);

		Object.FindObjectOfType<DebugPanelController>().Unlock();
		RunUntilSceneReloaded();

		Assert.Equal(99999, GameDataManager.gameData.currency);
		Assert.True(GameDataManager.gameData.IsGadgetUnlocked(GadgetId.ForceBarrier));
		Assert.Equal(LevelInfoManager.GetLevelTotal(), GameDataManager.gameData.levelRecords.Count);
	}

	[Fact]
	public void ACorruptSaveIsReplacedByTheDefaultsAndClearsThePrefs()
	{
		EngineHost.Reset();
		File.WriteAllText(SaveFile, "not a save");
		PlayerPrefs.SetString("Language", "Malay");

		Start();

		Assert.Equal(3, GameDataManager.gameData.GetPlayerStatsData(CharacterId.Bakar).hpMax);
		Assert.False(PlayerPrefs.HasKey("Language"));
		GameData reset = GameDataManager.gameData;
		Start();
		Assert.NotSame(reset, GameDataManager.gameData);
		Assert.NotNull(GameDataManager.gameData.GetPlayerStatsData(CharacterId.Comot));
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
		Assert.False(weapon.CanUpgrade());
		GameDataManager.gameData.AddCurrency(weapon.upgradeCost);
		Assert.True(weapon.CanUpgrade());

		GameDataManager.UnLockAllGadgets();
		UpgradeItem_Gadget gadget = UpgradeItemInfoManager.LoadUpgradeItem_Gadget(GadgetId.DashPaws);
		Assert.Equal(1, gadget.currentLevel);
		Assert.Equal("Dash Paws", gadget.currentName);
	}
}
