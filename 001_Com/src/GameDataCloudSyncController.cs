/*
 * Abstract base for cloud save back ends. Subclasses implement init, login, load and save, then
 * report completion through the protected OnGameDataLoaded and OnGameDataSaved hooks. These hooks
 * log the result, store the loaded data for loads, and raise the matching public events.
 */
using System;
using UnityEngine;

public abstract class GameDataCloudSyncController
{
	public GameData loadedGameData { get; protected set; }

	public event Action<bool, GameData> GameDataLoadedEvent;
	public event Action<bool> GameDataSavedEvent;

	public abstract void Init();
	public abstract void Login(Action<bool> callback = null);

	public abstract void LoadGameData();
	public abstract void SaveGameData(GameData gameData);

	protected virtual void OnGameDataLoaded(bool result, GameData gameData)
	{
		Debug.Log("Cloud game data loaded: " + result);

		this.loadedGameData = gameData;

		if(GameDataLoadedEvent != null)
		{
			GameDataLoadedEvent(result, this.loadedGameData);
		}
	}

	protected virtual void OnGameDataSaved(bool result)
	{
		Debug.Log("Cloud game data saved: " + result);

		if(GameDataSavedEvent != null)
		{
			GameDataSavedEvent(result);
		}
	}
}
