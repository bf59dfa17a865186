/*
 * Stores and retrieves game data as one Google Play Games saved game, turning it into and out of
 * bytes with DataSerializer. Both load and save sign in first when needed, then continue through
 * callbacks. A load opens the saved game, reads its bytes and deserializes them. A save serializes
 * the data, opens the file if no open metadata is held, and commits it with the play time. The
 * last opened metadata and the pending data and bytes are fields shared by these callbacks, and
 * results go to OnGameDataLoaded and OnGameDataSaved.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GooglePlayGameDataCloudSyncController : GameDataCloudSyncController
{
	private const string SavedGameFilename = "GameData";

	private ISavedGameMetadata savedGameMetadata = null;
	private GameData gameDataToSave = null;
	private byte[] gameDataBytesToSave = null;

	public override void Init()
	{
		// Saved games must be enabled in this configuration before
		// PlayGamesPlatform.Instance.SavedGame can be used.
		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		PlayGamesPlatform.InitializeInstance(configuration);

		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();

		Debug.Log("Initialized Google Play Games.");

		// Sign-in is only requested here, and its result is just logged.
		Login((bool result)=>{
			// just request login on start
			Debug.Log("Login: " + result);
		});
	}

	public override void LoadGameData()
	{
		if (!IsLoggedIn()) {
			Login(LoadGameDataOnLoginCompleted);
			return;
		}

		OpenSavedGame(SavedGameFilename,OnSavedGameOpenedForRead);
	}

	public bool IsLoggedIn()
	{
		return Social.localUser.authenticated;
	}

	public override void Login(Action<bool> callback = null)
	{
		// When already signed in, this returns without calling the callback, so load and save
		// check IsLoggedIn before they rely on it.
		if (IsLoggedIn()) {
			return;
		}
			
		Social.localUser.Authenticate(callback);
	}

	public void Logout()
	{
		PlayGamesPlatform.Instance.SignOut();
	}

	private void LoadGameDataOnLoginCompleted(bool result)
	{
		Debug.Log("Login : " + result);

		if (result) {
			// Calls LoadGameData again; it now passes the sign-in check and opens the saved game.
			LoadGameData();		
		} else {
			OnGameDataLoaded(false, null);
		}
	}

	private void SaveGameDataOnLoginCompleted(bool result)
	{
		Debug.Log("Login : " + result);

		if (result) {
			SaveGameData(gameDataToSave);
		} else {
			OnGameDataSaved(false);
		}
	}

	private void OpenSavedGame(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
	{
		Debug.Log("Open saved game.");

		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		if (savedGameClient == null)
			return;

		// When versions conflict, the one with the longest playtime is kept.
		savedGameClient.OpenWithAutomaticConflictResolution(filename,DataSource.ReadCacheOrNetwork,ConflictResolutionStrategy.UseLongestPlaytime,callback);
	}

	private void OnSavedGameOpenedForRead(SavedGameRequestStatus status, ISavedGameMetadata savedGameMetadata)
	{
		Debug.Log("Open saved game: " + status);

		if (status == SavedGameRequestStatus.Success && savedGameMetadata != null) {
			// The open metadata is kept so that a later save can commit to it without reopening
			// the file.
			this.savedGameMetadata = savedGameMetadata;
			ReadSavedGameData(savedGameMetadata);
			Debug.Log("Open - Total time played: " + savedGameMetadata.TotalTimePlayed.TotalSeconds);
		} else {
			Debug.LogWarning("Failed to load saved game metadata.");
			OnGameDataLoaded(false, null);
		}
	}

	private void OnSavedGameOpenedForWrite(SavedGameRequestStatus status, ISavedGameMetadata savedGameMetadata)
	{
		Debug.Log("Open saved game: " + status);

		if (status == SavedGameRequestStatus.Success && savedGameMetadata != null) {
			this.savedGameMetadata = savedGameMetadata;
			// The data and bytes were stored by SaveGameData before it asked for the file to be
			// opened.
			CommitSavedGame(savedGameMetadata,gameDataBytesToSave, gameDataToSave.totalPlayTime);
		} else {
			Debug.LogWarning("Failed to load saved game metadata.");
			OnGameDataSaved(false);
		}
	}

	private void ReadSavedGameData(ISavedGameMetadata savedGameData)
	{
		Debug.Log("Read Saved GameData.");
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.ReadBinaryData(savedGameData, OnSavedGameDataRead);
	}

	private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{
		Debug.Log("Saved GameData Read: " + status);

		bool result = false;
		GameData loadedGameData = null;
		if (status == SavedGameRequestStatus.Success) {
			// A successful read counts as loaded even when the data is null or fails to
			// deserialize; the game data passed on is then null.
			result = true;
			if (data != null) {
				try {
					loadedGameData = DataSerializer.DeserializeBinaryData(data) as GameData;
				} catch (System.Exception e) {
					Debug.LogException(e);
				}
			}
		} else {
			Debug.LogWarning("Failed to read saved GameData.");
		}

		OnGameDataLoaded(result, loadedGameData);
	}

	public override void SaveGameData (GameData gameData)
	{
		// Kept in a field because the sign-in and open callbacks continue the save without taking
		// it as a parameter.
		gameDataToSave = gameData;

		if (!IsLoggedIn()) {
			// Retries SaveGameData after sign-in succeeds, or reports a failed save if it does
			// not.
			Login(SaveGameDataOnLoginCompleted);
			return;
		}
			
		byte[] savedData = null;
		try {
			savedData = DataSerializer.SerializeBinaryData(gameData);
		} catch (System.Exception e) {
			Debug.LogException(e);
		}
		if (savedData != null) {
			gameDataBytesToSave = savedData;
			// Uses the metadata from the last open; CommitSavedGame reopens the file when there is
			// none.
			CommitSavedGame(savedGameMetadata, savedData, gameDataToSave.totalPlayTime);
		} else {
			Debug.LogWarning("Failed to save game. Game data invalid or not exist.");
			OnGameDataSaved(false);
		}
	}

	private void CommitSavedGame(ISavedGameMetadata savedGameMetadata, byte[] savedData, float totalPlayTime)
	{
		// Play time arrives in seconds; for example, 90.5 becomes a TimeSpan of 1 minute 30.5
		// seconds.
		CommitSavedGame(savedGameMetadata, savedData, TimeSpan.FromSeconds(totalPlayTime));
	}

	private void CommitSavedGame(ISavedGameMetadata savedGameMetadata, byte[] savedData, TimeSpan totalPlayTime)
	{
		// After the open, OnSavedGameOpenedForWrite calls back here with the open metadata and the
		// stored bytes.
		if (savedGameMetadata == null || !savedGameMetadata.IsOpen) {
			OpenSavedGame(SavedGameFilename,OnSavedGameOpenedForWrite);
			return;
		}

		// If current total play time is less than saved one, do not overwrite.
		if (totalPlayTime < savedGameMetadata.TotalTimePlayed) {
			// Reported as a failed save; for example, 100 seconds locally against 250 in the cloud
			// keeps the cloud copy.
			OnGameDataSaved(false);
			return;
		}

		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();

		builder = builder.WithUpdatedPlayedTime(totalPlayTime)
			.WithUpdatedDescription("Saved game at " + DateTime.Now);

		SavedGameMetadataUpdate update = builder.Build();

		// The outcome arrives asynchronously in OnSavedGameWritten.
		savedGameClient.CommitUpdate(savedGameMetadata,update,savedData,OnSavedGameWritten);
		Debug.Log("Commit - Total time played: " + totalPlayTime.TotalSeconds);
	}

	private void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		Debug.Log("Saved game written: " + status);

		if (status == SavedGameRequestStatus.Success) {
			OnGameDataSaved(true);
		} else {
			OnGameDataSaved(false);
		}
	}
}
