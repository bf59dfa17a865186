using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Responsible for the operation of missions
// in the current game data.
public class MissionManager : Singleton<MissionManager> {
    /// <summary>
    /// Upper bound on live mission records; FillMissions and NotifyNewMission stop at this count,
    /// and IsCurrentMissionListFull compares against it exactly.
    /// </summary>
    public const int MaxMissionCount = 3;

    private const string MissionInfoDirectoryInResources = "Mission/Data";
    private const string MissionObjectPrefabDirectoryInResources = "Mission/MissionObjects";
    private const string MissionIconDirectoryInResources = "Mission/Icons";

    /// <summary>
    /// Raised with the mission id once, when a record first reaches full progress, not when its
    /// reward is claimed.
    /// </summary>
    public static event Action<string> MissionCompletedEvent;

    /// <summary>
    /// Static so the loaded data outlives any single manager instance; rebuilt from Resources on
    /// every Initialize call.
    /// </summary>
    private static List<MissionInfo> missionInfoList;
    private static Dictionary<string, MissionInfo> missionInfoLookup;

    private static List<MissionObject> missionObjectPrefabs;
    private static Dictionary<string, MissionObject> missionObjectPrefabsLookup;

    /// <summary>
    /// Live mission objects, at most one per mission record; CreateMissionObject skips a record
    /// that already has one.
    /// </summary>
    private static List<MissionObject> _missionObjects = new List<MissionObject>();

    public static List<MissionObject> missionObjects {
        get { return _missionObjects; }
        private set { _missionObjects = value; }
    }

    /// <summary>
    /// Remembered only in memory, so after a restart the last claimed mission can be offered again
    /// right away.
    /// </summary>
    private static MissionInfo lastClaimedMissionInfo;

    public Transform missionObjectContainer;
    public bool shouldNotifyNewMission;

    private void Awake() {
        // A duplicate from a reloaded scene returns before subscribing, so handlers are attached
        // once, by the surviving instance.
        if (instance != null && instance != this) {
            // It seems that we only destroy the game object that the script is attached to when destroying it.
            Destroy(gameObject);
            return;
        } else {
            // Keep one instance alive through scene changes.
            DontDestroyOnLoad(gameObject);
        }

        // Subscribe to events.
        SceneManager.sceneLoaded += OnSceneLoaded;
        // Mission objects point at records in the deleted game data, so they must be cleared with
        // it.
        GameDataManager.GameDataDeletedEvent += OnGameDataDeleted;
    }

    /// <summary>
    /// Order matters: data must be loaded before slots are filled, and records must exist before
    /// objects are made for them.
    /// </summary>
    private void Start() {
        Initialize();

        // Fill empty mission slots.
        FillMissions();

        // Instantiate objects for doing missions.
        CreateMissionObjects();

        // Call OnSceneLoaded on loaded MissionObjects.
        InvokeMissionObjectOnSceneLoaded();

        // Set per scene instance in the inspector; only the surviving instance's Start runs this.
        if (shouldNotifyNewMission) {
            NotifyNewMission();
        }
    }

    /// <summary>
    /// Schedules a reminder for when the next mission token refills, only if a slot is free and
    /// some mission could fill it then.
    /// </summary>
    private void NotifyNewMission() {
        var gameData = GameDataManager.gameData;
        // The refill time has already passed, so there is nothing to wait for.
        if (DateTime.Now >= gameData.missionTokenRefillEndTime) {
            return;
        }

        if (gameData.MissionRecords.Count >= MaxMissionCount) {
            return;
        }

        if (!HasAvailableMission()) {
            return;
        }

        // Cancel existing is requested so repeated starts keep a single pending reminder for this
        // id.
        NotificationManager.ScheduleLocalNotification(NotificationId.NewMission, gameData.missionTokenRefillEndTime, cancelExisting: true);
    }

    private void OnDestroy() {
        // A destroyed duplicate never subscribed, so it must not unsubscribe the live instance's
        // handlers.
        if (this != Singleton<MissionManager>.instance) {
            return;
        }

        // Unsubscribe events.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        GameDataManager.GameDataDeletedEvent -= OnGameDataDeleted;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        // Mission objects survive scene loads, so each one re-checks whether it should listen in
        // the new scene.
        InvokeMissionObjectOnSceneLoaded();
    }

    private void InvokeMissionObjectOnSceneLoaded() {
        if (missionObjects == null) {
            return;
        }

        foreach (var missionObject in missionObjects) {
            missionObject.OnSceneLoaded();
        }
    }

    /// <summary>
    /// Mission ids and prefab names are the lookup keys; a later file with the same key replaces an
    /// earlier one in the lookup but both stay in the list.
    /// </summary>
    private static void Initialize() {
        // Load all mission infos in “Mission/Data.”
        missionInfoList = new List<MissionInfo>();
        missionInfoLookup = new Dictionary<string, MissionInfo>();
        var missionTextAssets = Resources.LoadAll<TextAsset>(MissionInfoDirectoryInResources);
        foreach (var textAsset in missionTextAssets) {
            // Files that fail to deserialize to a value are skipped rather than stopping the load.
            var missionInfo = DataSerializer.DeserializeXml<MissionInfo>(textAsset.text);
            if (missionInfo != null) {
                missionInfoList.Add(missionInfo);
                missionInfoLookup[missionInfo.id] = missionInfo;
            }
        }

        // Load all mission object prefabs in “Mission/MissionObjects.”
        missionObjectPrefabs = new List<MissionObject>();
        missionObjectPrefabsLookup = new Dictionary<string, MissionObject>();
        var missionObjectPrefabList = Resources.LoadAll<GameObject>(MissionObjectPrefabDirectoryInResources);
        foreach (var prefab in missionObjectPrefabList) {
            var missionObject = prefab.GetComponent<MissionObject>();
            if (missionObject != null) {
                missionObjectPrefabs.Add(missionObject);
                // Keyed by prefab name, which MissionInfo.missionObjectTypeName must match for the
                // mission to be usable.
                missionObjectPrefabsLookup[missionObject.name] = missionObject;
            }
        }
    }

    /// <summary>
    /// Each added mission consumes one token, so the loop ends when tokens run out, slots are full,
    /// or no mission qualifies.
    /// </summary>
    public static void FillMissions() {
        var gameData = GameDataManager.gameData;
        if (gameData == null) {
            return;
        }

        // Fill empty mission slots.
        while (gameData.missionToken > 0) {
            if (gameData.MissionRecords.Count >= MaxMissionCount) {
                break;
            }

            var missionInfo = SelectMission();
            if (missionInfo == null) {
                break;
            }
            AddMission(missionInfo);
        }

        Debug.Log("Mission token left: " + gameData.missionToken);
    }

    private static void CreateMissionObjects() {
        var gameData = GameDataManager.gameData;
        if (gameData == null) {
            return;
        }

        foreach (var record in gameData.MissionRecords) {
            CreateMissionObject(record);
        }
    }

    public static void ClearMissionObjects() {
        if (missionObjects == null) {
            return;
        }

        // Destroy all instantiated mission objects.
        foreach (var obj in missionObjects) {
            if (obj != null) {
                Destroy(obj.gameObject);
            }
        }
        missionObjects.Clear();
    }

    /// <summary>
    /// Returns null for an unknown id; throws if called before Initialize has built the lookup.
    /// </summary>
    public static MissionInfo GetMissionInfo(string id) {
        MissionInfo missionInfo = null;
        missionInfoLookup.TryGetValue(id, out missionInfo);
        return missionInfo;
    }

    private static MissionObject GetMissionObjectPrefab(string prefabName) {
        MissionObject missionObject = null;
        missionObjectPrefabsLookup.TryGetValue(prefabName, out missionObject);
        return missionObject;
    }

    public static bool IsCurrentMissionListFull() {
        var gameData = GameDataManager.gameData;
        if (gameData == null) {
            return false;
        }
        return gameData.MissionRecords.Count == MaxMissionCount;
    }

    /// <summary>
    /// Same filter as SelectMission without the random choice, so it predicts whether a fill would
    /// succeed.
    /// </summary>
    public static bool HasAvailableMission() {
        var gameData = GameDataManager.gameData;
        if (gameData == null) {
            return false;
        }

        foreach (var missionInfo in missionInfoList) {
            // If the mission was the last claimed one,
            // we ignore it so that we don’t spawn useless new missions.
            if (missionInfo == lastClaimedMissionInfo) {
                continue;
            }

            var missionRecord = gameData.GetMissionRecord(missionInfo.id);

            // If the mission is already existed in the current game data,
            // we ignore it.
            if (missionRecord != null) {
                continue;
            }

            var missionObjectPrefab = GetMissionObjectPrefab(missionInfo.missionObjectTypeName);

            // Check whether the mission’s prerequisite is fulfilled.
            if (missionObjectPrefab != null && missionInfo.IsMissionAvailable()) {
                return true;
            }
        }

        return false;
    }

    // Roll a dice against all missions’ probabilities to select one to use.
    // Return null if no mission can be selected.
    private static MissionInfo SelectMission() {
        var gameData = GameDataManager.gameData;
        if (gameData == null) {
            return null;
        }

        MissionInfo selectedMission = null;
        var inactiveMissionInfoList = new List<MissionInfo>();
        foreach (var missionInfo in missionInfoList) {
            // If the mission was the last claimed one,
            // we ignore it so that we don’t spawn useless new missions.
            if (missionInfo == lastClaimedMissionInfo) {
                continue;
            }

            var missionRecord = gameData.GetMissionRecord(missionInfo.id);

            // If the mission is already existed in the current game data,
            // we ignore it.
            if (missionRecord != null) {
                continue;
            }

            var missionObjectPrefab = GetMissionObjectPrefab(missionInfo.missionObjectTypeName);

            // Check whether the mission’s prerequisite is fulfilled, then roll a dice to
            // see it can be added to the current mission list.
            if (missionObjectPrefab != null && missionInfo.IsMissionAvailable()) {
                inactiveMissionInfoList.Add(missionInfo);
            }
        }

        // Roll a dice to choose the mission.
        if (inactiveMissionInfoList.Count > 0) {
            // Shuffled first so equal probabilities do not always favour the earlier file.
            ListHelper.Shuffle(inactiveMissionInfoList);

            float[] probabilities = new float[inactiveMissionInfoList.Count];
            for (int i = 0; i < inactiveMissionInfoList.Count; i++) {
                probabilities[i] = inactiveMissionInfoList[i].probability;
            }

            // Weights come straight from each mission's probability; for 0.5 and 1.5 the second is
            // chosen about three times as often, assuming ChooseProbability weights
            // proportionally.
            int selectedIndex = RandomHelper.ChooseProbability(probabilities);
            selectedMission = inactiveMissionInfoList[selectedIndex];
        }

        return selectedMission;
    }

    private static MissionObject GetMissionObject(string id) {
        for (int i = 0; i < missionObjects.Count; ++i) {
            if (missionObjects[i].id == id) {
                return missionObjects[i];
            }
        }
        return null;
    }

    // Instantiate a new object for doing the mission.
    private static void CreateMissionObject(MissionRecord record) {
        // Check whether the mission is already existed.
        foreach (var missionObj in missionObjects) {
            if (missionObj.missionRecord == record) {
                // If it exists then skip it.
                return;
            }
        }

        // Find the mission object that handles the mission.
        var missionInfo = GetMissionInfo(record.id);
        if (missionInfo == null) {
            return;
        }
        var prefab = GetMissionObjectPrefab(missionInfo.missionObjectTypeName);
        if (prefab == null) {
            return;
        }

        // Instantiate the mission object.
        var missionObject = Instantiate(prefab);
        // Set before Initialize so the id is present even if a subclass reads it early.
        missionObject.id = record.id;
        missionObject.Initialize(record);
        // Parented under the persistent manager so the object survives scene loads with it.
        missionObject.transform.SetParent(instance.missionObjectContainer);
        missionObjects.Add(missionObject);
    }

    // Clear a mission and destroy the corresponding game object.
    private static void DestroyMissionObject(string id) {
        var obj = GetMissionObject(id);
        if (obj != null) {
            missionObjects.Remove(obj);
            Destroy(obj.gameObject);
        }
    }

    // Give the reward and record the last completed mission.
    private static void ClaimReward(MissionInfo info) {
        var gameData = GameDataManager.gameData;
        if (gameData == null) {
            return;
        }

        var reward = info.reward;
        if (reward == null) {
            return;
        }
        RewardManager.GiveReward(reward);

        // Only set when a reward exists, so a rewardless mission can be re-selected immediately.
        lastClaimedMissionInfo = info;
    }

    // Add a mission to the current list.
    private static void AddMission(MissionInfo missionInfo) {
        var gameData = GameDataManager.gameData;
        if (gameData == null) {
            return;
        }

        // Record the mission.
        MissionRecord missionRecord = new MissionRecord(missionInfo.id);
        gameData.AddMissionRecord(missionRecord);

        // Instantiate the mission object.
        CreateMissionObject(missionRecord);

        // Consume one mission token.
        gameData.ConsumeMissionToken();
    }

    // Remove a specified mission from the current list.
    private static void RemoveMission(MissionRecord record) {
        var gameData = GameDataManager.gameData;
        if (gameData == null) {
            return;
        }

        // Remove the current mission record.
        gameData.RemoveMissionRecord(record);

        // Destroy the mission object.
        DestroyMissionObject(record.id);
    }

    // Give the reward to the user and remove the corresponding mission.
    public static void ClaimAndRemoveMission(MissionObject missionObject) {
        ClaimReward(missionObject.missionInfo);
        RemoveMission(missionObject.missionRecord);
    }

    // Give the reward to the user, remove the original mission, and add a new one.
    public static void ReplaceMission(MissionRecord record) {
        // Selection runs before removal, so the replaced mission is still in the list and cannot
        // be chosen as its own replacement.
        var missionInfo = SelectMission();

        // Return if no new mission can be found.
        if (missionInfo == null) {
            return;
        }

        RemoveMission(record);
        // Consumes a mission token like any other add, even though a slot was just freed.
        AddMission(missionInfo);
    }

    public static void AddNewMission() {
        var missionInfo = SelectMission();

        // Return if no new mission can be found.
        if (missionInfo == null) {
            return;
        }

        AddMission(missionInfo);
    }

    public static void OnMissionCompleted(string id) {
        Debug.Log("Mission completed: " + id);

        if (MissionCompletedEvent != null) {
            MissionCompletedEvent(id);
        }
    }

    private void OnGameDataDeleted() {
        ClearMissionObjects();
    }

    public static Sprite LoadMissionIcon(MissionInfo missionInfo) {
        // No icon configured; callers get null and must handle it.
        if (string.IsNullOrEmpty(missionInfo.icon)) {
            return null;
        }
        var path = string.Format("{0}/{1}", MissionIconDirectoryInResources, missionInfo.icon);
        return Resources.Load<Sprite>(path);
    }
}
