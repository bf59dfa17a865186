/*
 * Owns the single live GameData as a static. On Awake it loads the data from a file under
 * persistentDataPath, or builds it from an XML asset in Resources when no file exists or loading
 * fails. It saves on quit and pause. Only the first instance survives scene loads, and later
 * copies destroy themselves. Save and Delete raise static events for listeners. A static flag
 * picks binary or XML format, and it has to match how an existing file was written.
 */
using System;
using System.IO;
using UnityEngine;

public class GameDataManager : Singleton<GameDataManager> {
    private const string RelativeGameDataFilePath = "GameData.dat";
    private const string DefaultGameDataInResources = "Data/DefaultGameData";
    private const string DebugGameDataInResources = "Data/DebugGameData";
    private static bool UseDebugGameDataOnCreateNewGameData = false;
    private static bool UseBinarySerialization = true; 
    private static string GameDataFilePath {
        get {
            return Application.persistentDataPath + "/" + RelativeGameDataFilePath;
        }
    }

    public static GameData gameData { get; private set; }

    public static event Action GameDataSavedEvent;
    public static event Action GameDataDeletedEvent;

    private GameData previewGameData { get; set; }

    void Awake() {
        // A duplicate from a later scene is destroyed before it can reload and overwrite the
        // static gameData.
        if (Singleton<GameDataManager>.instance != null && Singleton<GameDataManager>.instance != this) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        Load();
        previewGameData = gameData;
    }

    void Update() {
        // Uses unscaled time, so paused or slowed play still counts real seconds.
        gameData.totalPlayTime += Time.unscaledDeltaTime;
    }

    void OnApplicationQuit() {
        Save();
    }

    void OnApplicationPause() {
        Save();
    }

    public static void Load() {
        // A missing file means a first launch or a deleted save, so a new game is created and
        // saved at once.
        if (!File.Exists(GameDataFilePath)) {
            CreateGameData();
            return;
        }

        if (UseBinarySerialization) {
            gameData = DataSerializer.DeserializeBinaryData(GameDataFilePath) as GameData;
        } else {
            gameData = DataSerializer.DeserializeXmlFromFile<GameData>(GameDataFilePath);
        }
        //if data could not be loaded reset
        if (gameData == null) {
            Debug.LogError("Failed to load data at " + GameDataFilePath);
            // Reset deletes the unreadable file and PlayerPrefs before writing fresh defaults, so
            // a corrupt save loses all progress.
            Reset();
            return;
        }
    }

    public static void Save() {
        // Logs an error and writes nothing if no Load or CreateGameData has run yet.
        if (gameData == null) {
            Debug.LogError("Game data not exists.");
            return;
        }
        if (UseBinarySerialization) {
            DataSerializer.SerializeBinaryData(gameData, GameDataFilePath);
        } else {
            DataSerializer.SerializeXmlToFile<GameData>(gameData, GameDataFilePath);
        }
        if (GameDataSavedEvent != null) {
            GameDataSavedEvent();
        }
    }

    /// <summary>
    /// Takes the given data, e.g. from the cloud, as the player's and saves it.
    /// </summary>
    public static void LoadGameData(GameData data) {
        gameData = data;
        Save();
    }

    public static void Delete() {
        if (File.Exists(GameDataFilePath)) {
            File.Delete(GameDataFilePath);
        }
        // All PlayerPrefs keys are cleared along with the save file.
        PlayerPrefs.DeleteAll();
        Debug.Log("Deleted game data.");
        if (GameDataDeletedEvent != null) {
            GameDataDeletedEvent();
        }
    }

    public static void Reset() {
        Delete();
        CreateGameData();
    }

    public static void CreateGameData() {
        if (UseDebugGameDataOnCreateNewGameData) {
            CreateGameData(DebugGameDataInResources);
        } else {
            CreateGameData(DefaultGameDataInResources);
        }
    }

    public static void CreateGameData(string gameDataInResources) {
        // The save directory is created first so that the Save below can write the file.
        string dirPath = Path.GetDirectoryName(GameDataFilePath);
        if (!Directory.Exists(dirPath)) {
            Directory.CreateDirectory(dirPath);
        }
        // Fields in the resource XML override the defaults set by the GameData constructor; a
        // missing or unreadable asset falls back to a plain new GameData.
        gameData = DataSerializer.DeserializeXmlInResources<GameData>(gameDataInResources);
        if (gameData == null) {
            gameData = new GameData();
        }
        Save();
    }

    public static void ResetGameDataDefault() {
        Delete();
        CreateGameData(DefaultGameDataInResources);
    }

    public static void ResetGameDataDebug() {
        Delete();
        CreateGameData(DebugGameDataInResources);
    }

    public static void UnLockAllGadgets() {
        var gadgets = GadgetInfoManager.GetAllGadgetInfo();
        for (int i = 0; i < gadgets.Count; i ++) {
            // UnlockGadget skips gadgets already unlocked, so repeated calls add no duplicates.
            gameData.UnlockGadget(gadgets[i].id);
        }
        Save();
    }
}
