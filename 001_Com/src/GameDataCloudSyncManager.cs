/*
 * Persistent singleton that uploads the current GameData through the shared controller after each
 * local save, but only while the EnableCloudSync setting is on.
 */
using UnityEngine;

public class GameDataCloudSyncManager : Singleton<GameDataCloudSyncManager>
{	
	public static GameDataCloudSyncController controller 
	{ 
		get 
		{ 
			// The controller is created on first access, so every caller shares one Google Play
			// controller.
			if(_controller == null)
			{
				_controller = new GooglePlayGameDataCloudSyncController();
			}
			return _controller; 
		}
	}

	public static bool enableCloudSync
	{
		get
		{
			return GameSettingsManager.Get<bool>(GameSettings.Field.EnableCloudSync);
		}
	}

	void Awake()
	{
		// A second copy destroys itself before it subscribes, so a save is not uploaded twice.
		if (GameDataCloudSyncManager.instance != null && GameDataCloudSyncManager.instance != this)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		GameDataManager.GameDataSavedEvent += OnGameDataSaved;

		if(controller != null)
		{
			controller.Init();
		}
	}

	void OnDestroy()
	{
		GameDataManager.GameDataSavedEvent -= OnGameDataSaved;
	}

	void OnGameDataSaved()
	{
		if(!enableCloudSync) 
		{
			return;
		}

		if(controller != null)
		{
			GameData gameData = GameDataManager.gameData;
			if(gameData != null)
			{
				Debug.Log("Save game data to cloud.");
				controller.SaveGameData(gameData);
			}
		}
	}

	private static GameDataCloudSyncController _controller;
}
