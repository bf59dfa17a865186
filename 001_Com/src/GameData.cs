/*
 * Serializable save state for one player: currency, unlocked gadgets, per-level best records,
 * arena and mission records, claimed achievements, inventory and timers. GameDataManager holds the
 * single live instance, writes it to disk and calls into it, and the rest of the game reads and
 * changes it through these helpers. Level records are kept twice, in the saved levelRecords list
 * and in a dictionary keyed by level that is built on first use, so every change must reach both.
 * Mission tokens come back all at once when a save is deserialized after the refill time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class GameData {
    public const string CurrencyName = "Cron";
    public const string CurrencyUnit = "CR";

    /// <summary>
    /// Upper bounds enforced by the clamps in the currency setters.
    /// </summary>
    public const int MaxCurrency = 999999;
    public const int MaxPremiumCurrency = 999999;

    /// <summary>
    /// The most mission tokens held (a new game's three), and the hours a consumed token takes to
    /// come back.
    /// </summary>
    public const int MaxMissionToken = 3;
    public const int MissionTokenRefillHours = 24;

    /// <summary>
    /// Characters already introduced; AddDebutCharacter keeps the entries unique.
    /// </summary>
    public List<CharacterId> debutCharacters = new List<CharacterId>();

    public List<PlayerStatsData> playerStatsDataList = new List<PlayerStatsData>();

    /// <summary>
    /// One entry per unlocked gadget; IsGadgetUnlocked treats presence in this list as unlocked.
    /// </summary>
    public List<GadgetStatsData> gadgetStatsDataList = new List<GadgetStatsData>();

    /// <summary>
    /// Saved source of truth for level records; levelRecordsLookup is a cache built from it on
    /// first access.
    /// </summary>
    public List<LevelRecord> levelRecords = new List<LevelRecord>();

    public List<EnemyId> debutEnemies = new List<EnemyId>();

    public GameStatistics gameStatistics = new GameStatistics();

    public PlayerInventory playerInventory = new PlayerInventory();

    public PlayerEquipments playerEquipments = new PlayerEquipments();

    public PlayerLevelStats playerLevelStats = new PlayerLevelStats();

    public List<AchievementId> claimedAchievementRewards = new List<AchievementId>();

    public List<MissionRecord> MissionRecords = new List<MissionRecord>();

    public List<ArenaRecord> arenaRecords = new List<ArenaRecord>();
    /// <summary>
    /// Tokens left now; RefillMissionTokens sets it to MaxMissionToken when a save loads after
    /// missionTokenRefillEndTime.
    /// </summary>
    public int missionToken;
    public DateTime missionTokenRefillEndTime;

    public DateTime lastDailyRewardClaimTime;

    public bool noAds;

    /// <summary>
    /// Seconds the game has run, added up by GameDataManager every frame.
    /// </summary>
    public float totalPlayTime;

    /// <summary>
    /// A new game starts with the default inventory and equipment; the XML of the default game
    /// data may still replace them.
    /// </summary>
    public GameData() {
        // Null parts of the default info leave the field initializers' empty inventory and
        // equipment in place.
        DefaultInventoryInfo defaultInventoryInfo = ItemDataManager.LoadDefaultInventoryInfo();
        if (defaultInventoryInfo != null) {
            if (defaultInventoryInfo.defaultInventoryEntries != null) {
                playerInventory.entries = defaultInventoryInfo.defaultInventoryEntries;
            }
            if (defaultInventoryInfo.defaultPlayerEquipments != null) {
                playerEquipments = defaultInventoryInfo.defaultPlayerEquipments;
            }
        }
    }

    private int _currency;
    public int currency {
        get {
            return _currency;
        }
        set {
            // The clamp means callers need no range checks; for example, 999990 + 50 stores 999999
            // and 30 - 50 stores 0.
            _currency = Mathf.Clamp(value, 0, MaxCurrency);
        }
    }
    
    public string formattedCurrencyWithUnit {
        get {
            return GetFormattedCurrencyWithUnit(currency);
        }
    }
    private int _premiumCurrency;
    public int premiumCurrency {
        get {
            return _premiumCurrency;
        }
        set {
            _premiumCurrency = Mathf.Clamp(value, 0, MaxPremiumCurrency);
        }
    }

    private Dictionary<int, LevelRecord> _levelRecordsLookup;
    private Dictionary<int, LevelRecord> levelRecordsLookup {
        get {
            // Built once, on first access after levelRecords is filled; Add throws if two records
            // share a level number.
            if (_levelRecordsLookup == null) {
                _levelRecordsLookup = new Dictionary<int, LevelRecord>();
                if (levelRecords != null) {
                    foreach (LevelRecord record in levelRecords) {
                        _levelRecordsLookup.Add(record.level, record);
                    }
                }
            }
            return _levelRecordsLookup;
        }
    }

    public void AddCurrency(int amount) {
        currency += amount;
    }

    public void SubstractCurrency(int amount) {
        currency -= amount;
    }

    public static string GetFormattedCurrencyWithUnit(int currency) {
        // For example, 1500 gives "1500 CR".
        return string.Format("{0} {1}", currency, CurrencyUnit);
    }

    /// <summary>
    /// Linear search that returns null when the character has no stats entry.
    /// </summary>
    public PlayerStatsData GetPlayerStatsData(CharacterId playerId) {
        for (int i = 0; i < playerStatsDataList.Count; i++) {
            if (playerStatsDataList[i].playerId == playerId) {
                return playerStatsDataList[i];
            }
        }
        return null;
    }

    public GadgetStatsData GetGadgetStatsData(GadgetId gadgetId) {
        for (int i = 0; i < gadgetStatsDataList.Count; i++) {
            if (gadgetStatsDataList[i].gadgetId == gadgetId) {
                return gadgetStatsDataList[i];
            }
        }
        return null;
    }

    public bool IsGadgetUnlocked(GadgetId gadgetId) {
	    for (int i = 0; i < gadgetStatsDataList.Count; i++) {
	        if(gadgetStatsDataList[i].gadgetId == gadgetId) {
                return true;
            }
        }
        return false;  
    }

    public void UnlockGadget(GadgetId gadgetId) {
        // Undefined is ignored and an already unlocked gadget is not added twice, so the list
        // keeps one entry per gadget.
        if (gadgetId == GadgetId.Undefined) {
            return;
        }

        if (IsGadgetUnlocked(gadgetId)) {
            return;
        }

        gadgetStatsDataList.Add(new GadgetStatsData(gadgetId));
    }

    public LevelRecord GetLevelRecord(int level) {
        LevelRecord record = null;
        // TryGetValue leaves record null for a level that was never completed.
        levelRecordsLookup.TryGetValue(level, out record);
        return record;
    }

    /// <summary>
    /// Creates the record on first completion; after that, stars and score are each raised on their
    /// own to the best seen. For example, 3 stars/500 followed by 2 stars/800 becomes 3 stars/800.
    /// </summary>
    public LevelRecord SetLevelRecord(int level, int stars, int score) {	
        LevelRecord record = GetLevelRecord(level);
        if (record == null) {
            record = new LevelRecord (level, stars, score);
            levelRecords.Add (record);
            // The record goes into both the list and the cache, so they stay in step.
            levelRecordsLookup.Add(level, record);
        } else {
            if (stars > record.stars) {
                record.stars = stars;
            }
            if (score > record.score) {
                record.score = score;
            }
        }

        return record;
    }

    /// <summary>
    /// A level counts as completed exactly when it has a record.
    /// </summary>
    public bool IsLevelCompleted(int level) {
        return levelRecordsLookup.ContainsKey(level);
    }

    public void ClearAllLevelRecords() {
        levelRecords.Clear();
        // Both must be cleared, or the cache would still report old levels as completed.
        levelRecordsLookup.Clear();
    }

    public void UnlockAllLevels() {
        int levelTotal = LevelInfoManager.GetLevelTotal();
        for (int level = 1; level <= levelTotal; level++) {
            // Three stars with a score of 0 marks levels 1 through the total as complete, and an
            // existing higher score is kept.
            SetLevelRecord(level, 3, 0);
        }
    }

    public LevelRecord GetLastCompletedLevelRecord() {
        if (levelRecords == null || levelRecords.Count == 0) {
            return null;
        }
        // Returns the record with the highest level number, whatever order the records were added
        // in.
        return levelRecords.OrderBy(i => i.level).Last();
    }

    public int GetCompletedLevelCount() {
        // Equals the record count because each record stands for one completed level.
        return levelRecords.Count;
    }

    public int GetCompletedGameLevelScoreTotal() {
        int scoreTotal = 0;
        foreach (LevelRecord record in levelRecords) {
            scoreTotal += record.score;
        }
        return scoreTotal;
    }

    public int GetCompletedGameLevelStarsTotal() {
        int starTotal = 0;
        foreach (LevelRecord record in levelRecords) {
            starTotal += record.stars;
        }
        return starTotal;
    }

    public void AddDebutCharacter(CharacterId characterId) {
        if (!debutCharacters.Contains(characterId)) {
            debutCharacters.Add(characterId);
        }
    }

    public bool IsCharacterDebuted(CharacterId characterId) {
        return debutCharacters.Contains(characterId);
    }

    public bool IsEnemyDebuted(EnemyId enemyId) {
        return debutEnemies.Contains(enemyId);
    }

    public bool IsAchievementRewardClaimed(AchievementId achievementId) {
        return claimedAchievementRewards.Contains(achievementId);
    }

    public void ClaimAchievementReward(AchievementId achievementId) {
        if (!claimedAchievementRewards.Contains(achievementId)) {
            claimedAchievementRewards.Add(achievementId);
        }
    }

    /// <summary>
    /// One daily reward per calendar day, counted from the last claim.
    /// </summary>
    public bool CanClaimDailyReward() {
        // Compares local calendar dates, so a claim at 23:59 allows the next one at 00:00; the
        // default DateTime of a fresh save always allows a claim.
        return DateTime.Now.Date > lastDailyRewardClaimTime.Date;
    }

    public ArenaRecord GetArenaRecord(ArenaId arenaId) {
        return arenaRecords.Find(record => record.arenaId == arenaId);
    }

    /// <summary>
    /// Keeps the run only when it beats the record's score; the run's character and player level
    /// come from the arena entered and the player's level stats.
    /// </summary>
    public ArenaRecord SetArenaRecord(ArenaId arenaId, int clearedRound, float timeUsed, int score) {
        // Find returns null when no record exists yet for this arena.
        ArenaRecord record = GetArenaRecord(arenaId);
        if (record == null) {
            record = new ArenaRecord();
            record.arenaId = arenaId;
            arenaRecords.Add(record);
        } else if (score <= record.score) {
            return record;
        }

        record.clearedRound = clearedRound;
        record.timeUsed = timeUsed;
        record.score = score;
        // Without an ArenaLevelDataManager, the record keeps its previous characterId, or the
        // default one for a new record.
        if (ArenaLevelDataManager.instance != null) {
            record.characterId = ArenaLevelDataManager.instance.characterId;
        }
        record.playerLevel = playerLevelStats.level;
        return record;
    }

    public MissionRecord GetMissionRecord(string id) {
        return MissionRecords.Find(record => record.id == id);
    }

    public void AddMissionRecord(MissionRecord record) {
        MissionRecords.Add(record);
    }

    public void RemoveMissionRecord(MissionRecord record) {
        MissionRecords.Remove(record);
    }

    /// <summary>
    /// Each token consumed starts its refill, so the refill ends a period after the last one.
    /// </summary>
    public void ConsumeMissionToken() {
        missionToken--;
        // Uses local DateTime.Now, the same clock RefillMissionTokens compares against.
        missionTokenRefillEndTime = DateTime.Now.AddHours(MissionTokenRefillHours);
    }

    /// <summary>
    /// A save loaded after the refill time (at a start) has every consumed token back.
    /// </summary>
    [OnDeserialized]
    private void RefillMissionTokens(StreamingContext context) {
        // Tokens return all at once, straight to MaxMissionToken, rather than one per period.
        if (DateTime.Now >= missionTokenRefillEndTime) {
            missionToken = MaxMissionToken;
        }
    }

    public bool HasCompletedMission() {
        return MissionRecords.Exists(record => record.isCompleted);
    }
}
