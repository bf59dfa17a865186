// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): plain, only
// what GooglePlayGameDataCloudSyncController calls. Activate makes the platform Social's active one,
// so the sign-in the game asks for through Social.localUser succeeds at once as a local user named by
// the setting GOOGLE_PLAY_USER (default "Local Player"), as a user granting it would. While signed in,
// with saved games enabled by the configuration, SavedGame is a client that keeps the user's saved
// games in files (SavedGame.cs).
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        const string DefaultUserName = "Local Player";

        static PlayGamesPlatform instance;

        readonly PlayGamesClientConfiguration configuration;
        readonly LocalUser user;
        readonly LocalSavedGameClient savedGameClient;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
            string userName = System.Environment.GetEnvironmentVariable("GOOGLE_PLAY_USER");
            user = new LocalUser(string.IsNullOrEmpty(userName) ? DefaultUserName : userName);
            savedGameClient = new LocalSavedGameClient(user.userName);
        }

        /// <summary>When set, the stand-in logs its sign-outs and saved-game writes.</summary>
        public static bool DebugLogEnabled { get; set; }

        /// <summary>The platform; made with the default configuration (no saved games) if not initialized.</summary>
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform(new PlayGamesClientConfiguration());
                return instance;
            }
        }

        /// <summary>The first configuration given is kept; a later call changes nothing.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        /// <summary>Null unless saved games are enabled and the user is signed in.</summary>
        public ISavedGameClient SavedGame
        {
            get { return configuration.savedGamesEnabled && user.authenticated ? savedGameClient : null; }
        }

        public void SignOut()
        {
            user.SignOut();
            Log("signed out " + user.userName);
        }

        internal static void Log(string message)
        {
            if (DebugLogEnabled) Debug.Log("[play games] " + message);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public struct PlayGamesClientConfiguration
    {
        internal bool savedGamesEnabled;

        public class Builder
        {
            bool savedGamesEnabled;

            public Builder EnableSavedGames()
            {
                savedGamesEnabled = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { savedGamesEnabled = savedGamesEnabled };
            }
        }
    }
}
