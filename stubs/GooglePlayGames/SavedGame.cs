// Stand-in for Google Play Games' saved games (GooglePlayGames.BasicApi.SavedGame): plain, only what
// GooglePlayGameDataCloudSyncController calls. The signed-in user's saved games are kept for real in
// {Application.persistentDataPath}/GooglePlayGames/{user}/SavedGames: {name}.bin holds the data and
// {name}.json the metadata (description, total time played, last change). Opening gives open
// metadata (a saved game never committed has no data and no time played); reading gives the data
// committed last (null if none); a commit writes data and metadata, closes the metadata it was given
// and returns the new, closed metadata. One copy is kept, so there is never a conflict to resolve.
// Callbacks are called at once.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Only three statuses here; the plugin's own enum also has TimeoutError and
    /// AuthenticationError, which this stub never reports.
    /// </summary>
    public enum SavedGameRequestStatus { Success = 1, InternalError = -2, BadInputError = -4 }

    /// <summary>
    /// Only one strategy here; the plugin also offers others, such as UseMostRecentlySaved and
    /// UseManual.
    /// </summary>
    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    /// <summary>
    /// Only two members here; the plugin's metadata also exposes Filename, Description and
    /// LastModifiedTimestamp.
    /// </summary>
    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    /// <summary>
    /// Unlike the plugin's update, this one has no cover image to set: only the description and the
    /// played time.
    /// </summary>
    public struct SavedGameMetadataUpdate
    {
        /// <summary>Null where the update leaves the value as it is.</summary>
        internal string updatedDescription;
        internal TimeSpan? updatedPlayedTime;

        public struct Builder
        {
            string description;
            TimeSpan? playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { updatedDescription = description, updatedPlayedTime = playedTime };
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    internal sealed class LocalSavedGameMetadata : ISavedGameMetadata
    {
        [JsonIgnore] public string Filename { get; set; }
        [JsonIgnore] public bool IsOpen { get; set; }
        public string Description { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }
        public DateTime LastModified { get; set; }
    }

    internal sealed class LocalSavedGameClient : ISavedGameClient
    {
        static readonly Regex ValidFilename = new Regex("^[A-Za-z0-9._~-]{1,100}$");

        readonly string userFolderName;

        public LocalSavedGameClient(string userName)
        {
            userFolderName = new string(userName.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
        }

        string Folder { get { return Path.Combine(Application.persistentDataPath, "GooglePlayGames", userFolderName, "SavedGames"); } }
        string DataPath(string filename) { return Path.Combine(Folder, filename + ".bin"); }
        string MetadataPath(string filename) { return Path.Combine(Folder, filename + ".json"); }

        /// <summary>
        /// source and resolutionStrategy are both ignored here, unlike the plugin, which uses them
        /// to choose between cache and network and to settle conflicting copies.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (filename == null || !ValidFilename.IsMatch(filename))
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            LocalSavedGameMetadata metadata;
            try
            {
                string path = MetadataPath(filename);
                metadata = File.Exists(path)
                    ? JsonSerializer.Deserialize<LocalSavedGameMetadata>(File.ReadAllText(path))
                    : new LocalSavedGameMetadata();
            }
            catch (Exception e)
            {
                Debug.LogWarning("[play games] cannot open saved game " + filename + ": " + e.Message);
                callback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            metadata.Filename = filename;
            metadata.IsOpen = true;
            callback(SavedGameRequestStatus.Success, metadata);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            var opened = metadata as LocalSavedGameMetadata;
            if (opened == null || !opened.IsOpen)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            byte[] data;
            try
            {
                string path = DataPath(opened.Filename);
                data = File.Exists(path) ? File.ReadAllBytes(path) : null;
            }
            catch (Exception e)
            {
                Debug.LogWarning("[play games] cannot read saved game " + opened.Filename + ": " + e.Message);
                completedCallback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var opened = metadata as LocalSavedGameMetadata;
            if (opened == null || !opened.IsOpen || updatedBinaryData == null)
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            var committed = new LocalSavedGameMetadata
            {
                Filename = opened.Filename,
                Description = updateForMetadata.updatedDescription ?? opened.Description,
                TotalTimePlayed = updateForMetadata.updatedPlayedTime ?? opened.TotalTimePlayed,
                LastModified = DateTime.Now,
            };
            try
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllBytes(DataPath(opened.Filename), updatedBinaryData);
                File.WriteAllText(MetadataPath(opened.Filename), JsonSerializer.Serialize(committed));
            }
            catch (Exception e)
            {
                Debug.LogWarning("[play games] cannot commit saved game " + opened.Filename + ": " + e.Message);
                callback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            opened.IsOpen = false;
            PlayGamesPlatform.Log("committed saved game " + opened.Filename + " (" + updatedBinaryData.Length + " bytes, "
                + committed.TotalTimePlayed + " played): " + committed.Description);
            callback(SavedGameRequestStatus.Success, committed);
        }
    }
}
