/*
 * Wraps the Facebook Unity SDK and a game server for login, user info, profile pictures,
 * achievements and leaderboard scores. Its static methods return nothing useful directly; results
 * arrive later through static events or callbacks. One persistent instance survives scene changes
 * so the static score methods can run their web-request coroutines, and each scene load empties
 * the user-info lookup and destroys every cached picture. Login asks for read permission, then for
 * publish permission, then loads the current user, whose name the score-posting methods require.
 * Graph calls go through FB.API, while score traffic uses WWW requests to GameServerAPI URLs, with
 * replies parsed by MiniJSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using MiniJSON;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Uri = System.Uri;

/// <summary>
/// Calling various Facebook API
/// </summary>
public class FacebookGameServicesManager : Singleton<FacebookGameServicesManager>
{
    #region Constants & Properties

    private const string Permission_PublishActions = "publish_actions";
    private const string Permission_UserFriends = "user_friends";

    /// <summary>
    /// Width and height in pixels requested for profile pictures; both query parameters use this
    /// value.
    /// </summary>
    private const int UserPictureSize = 128;

    /// <summary>
    /// Set only when a user-info response matches the logged-in id; PostScore and PostArenaScore
    /// refuse to run while it is null.
    /// </summary>
    public static FacebookUser currentFacebookUser { get; private set; }

    /// <summary>
    /// Upper bound on cached pictures; once 20 are held, CacheUserPicture stops adding, so later
    /// pictures reach callers uncached.
    /// </summary>
    private static readonly int PictureCacheSize = 20;
    /// <summary>
    /// Keeps every cached texture so ClearUserPictureCache can destroy them all;
    /// userPictureCacheLookup maps the same textures by texture name, which is the user id.
    /// </summary>
    private static List<Texture2D> userPictureCache = new List<Texture2D>();
    private static Dictionary<string, Texture2D> userPictureCacheLookup = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Filled by every successful user-info response and emptied on each scene load.
    /// </summary>
    private static Dictionary<string, FacebookUser> facebookUserInfoLookup = new Dictionary<string, FacebookUser>();

    /// <summary>
    /// Null means not loaded or the last fetch failed, while an empty list means loaded with no
    /// achievements; the achievement queries below treat null as unknown.
    /// </summary>
    public static List<FacebookAchievement> userAchievements { get; private set; }

    #endregion
    
    #region MonoBehaviour's Functions

    void Awake()
    {
        // Check for existing singletons
        if (Singleton<FacebookGameServicesManager>.instance != null &&
            Singleton<FacebookGameServicesManager>.instance != this)
        {
            // A duplicate removes itself before touching the SDK or subscribing, so only the first
            // instance handles scene loads.
            Destroy(gameObject);
            return;
        }

        // Initialize Facebook SDK
        if (!FB.IsInitialized)
        {
            // The guard stops the SDK from being initialized a second time once it is ready.
            FB.Init();
        }

        // Keeps the instance across scenes; the coroutine-based score methods need a live instance
        // to run.
        DontDestroyOnLoad(gameObject);

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        if (this == Singleton<FacebookGameServicesManager>.instance)
        {
            // Duplicates returned in Awake before subscribing, so only the live instance has a
            // handler to remove.
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        facebookUserInfoLookup.Clear();

        // Every cached texture is destroyed, so pictures handed out earlier become unusable after
        // any scene load and must be requested again.
        ClearUserPictureCache();
    }

    #endregion

    #region Permission Checking

    /// <summary>
    /// Checks if current user has publish permission
    /// </summary>
    /// <returns></returns>
    public static bool HasPublishPermission()
    {
        if (!IsLoggedIn())
        {
            return false;
        }

        // Reached only when logged in, so CurrentAccessToken is read only while a session exists.
        return AccessToken.CurrentAccessToken.Permissions.Contains(Permission_PublishActions);
    }

    #endregion

    #region System (FB SDK)

    /// <summary>
    /// Fires once per Login call, carrying whether the SDK reports a session after the permission
    /// steps end.
    /// </summary>
    public static event Action<bool> LoginCompletedEvent;

    /// <summary>
    /// Login (Request read permission, then publish permission)
    /// </summary>
    public static void Login()
    {
        // Starts the chain: read permission, then publish permission if it is missing, then
        // OnLoginCompleted.
        LoginWithReadPermission();
    }

    private static void OnLoginCompleted()
    {
        if (LoginCompletedEvent != null)
        {
            // Listeners hear the result before the user-info request is sent, so
            // currentFacebookUser may still be null inside their handler.
            LoginCompletedEvent(IsLoggedIn());
        }

        // Automatically get current user info
        if (IsLoggedIn())
        {
            // Loading the current user here is what lets PostScore and PostArenaScore run
            // afterwards.
            GetCurrentUserInfo();
        }
    }

    private static void LoginWithReadPermission()
    {
        // It is generally good behavior to split asking for read and publish
        // permissions rather than ask for them all at once.
        //
        // In your own game, consider postponing this call until the moment
        // you actually need it.
        var permissions = new[] { Permission_UserFriends };
        FB.LogInWithReadPermissions(permissions, OnLogInWithReadPermissionsCompleted);
    }

    /// <summary>
    /// The ILoginResult is not inspected; the SDK login state and the token permissions decide the
    /// next step.
    /// </summary>
    private static void OnLogInWithReadPermissionsCompleted(ILoginResult result)
    {
        // If the user is logged in but doesn't have Publish permission
        if (IsLoggedIn() && !HasPublishPermission())
        {
            // At this point you should probably wait to make this call
            // until the user is about to do something that requires
            // a given permission.
            
            // LoginWithReadPermission() -> PublishPermission()
            LoginWithPublishPermission();
            // Returning here leaves OnLoginCompleted to the publish callback, so the event fires
            // once rather than twice.
            return;
        }

        // Reached when not logged in, for instance after a decline or cancel, or when the token
        // already holds publish permission.
        OnLoginCompleted();
    }

    private static void LoginWithPublishPermission()
    {
        var permissions = new[] { Permission_PublishActions };
        FB.LogInWithPublishPermissions(permissions, OnLogInWithPublishPermissionsCompleted);
    }

    private static void OnLogInWithPublishPermissionsCompleted(ILoginResult result)
    {
        // Whether publish permission was granted does not matter here; OnLoginCompleted reports
        // the login state only.
        OnLoginCompleted();
    }

    /// <summary>
    /// Checks if the user is logged in
    /// </summary>
    /// <returns></returns>
    public static bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// Logout
    /// </summary>
    public static void LogOut()
    {
        FB.LogOut();
    }
    
    /// <summary>
    /// Gets the current user's id.
    /// Returns null if not logged in
    /// </summary>
    /// <returns></returns>
    public static string GetUserId()
    {
        if (!IsLoggedIn())
        {
            return null;
        }

        // The id comes from the access token, so it is available before user info has loaded.
        return AccessToken.CurrentAccessToken.UserId;
    }

    #endregion

    #region User Information

    /// <summary>
    /// Receives null on error or cancel, otherwise the parsed user; it fires for both
    /// GetCurrentUserInfo and GetUserInfo responses, so listeners must check the id.
    /// </summary>
    public static event Action<FacebookUser> UserInfoLoadedEvent;

    /// <summary>
    /// Get current user's info. (FB name, profile picture, etc.)
    /// </summary>
    public static void GetCurrentUserInfo()
    {
        if (!IsLoggedIn())
        {
            return;
        }

        // For example, user id 123 gives the Graph path "/123".
        var endpoint = string.Format(@"/{0}", GetUserId());
        FB.API(endpoint, HttpMethod.GET, OnGetUserInfoCompleted);
    }

    /// <summary>
    /// Get specified user's info
    /// </summary>
    public static void GetUserInfo(string userId)
    {
        // Unlike GetCurrentUserInfo, this makes no login check; the request is sent regardless.
        var endpoint = string.Format(@"/{0}", userId);
        FB.API(endpoint, HttpMethod.GET, OnGetUserInfoCompleted);
    }

    private static void OnGetUserInfoCompleted(IGraphResult result)
    {
        FacebookUser user = null;

        // On failure, user stays null and that null is still passed to UserInfoLoadedEvent.
        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
        {
            Debug.LogWarning("Get user info failed: " + result.Error);
        }
        else
        {
            user = new FacebookUser();

            var jsonNode = result.ResultDictionary;

            if (jsonNode != null)
            {
                Utilities.TryGetValue(jsonNode, "id", out user.id);
                Utilities.TryGetValue(jsonNode, "name", out user.name);
            }

            // A user without an id still reaches listeners but is not stored in
            // facebookUserInfoLookup.
            if (!string.IsNullOrEmpty(user.id))
            {
                facebookUserInfoLookup[user.id] = user;
            }

            // Check if this is current user
            if (user.id == GetUserId())
            {
                // Only the logged-in user's record becomes currentFacebookUser, so info loaded for
                // other users never replaces it.
                currentFacebookUser = user;
            }
        }

        if (UserInfoLoadedEvent != null)
        {
            UserInfoLoadedEvent(user);
        }
    }

    #endregion
    
    #region User Picture

    /// <summary>
    /// This always downloads and never consults the cache; for user 123 the path is
    /// "/123/picture?width=128&amp;height=128".
    /// </summary>
    public static void LoadUserPicture(string userId, Action<Texture2D> completionHandler)
    {
        // Build the query:
        var endpoint = string.Format(@"/{0}/picture?width={1}&height={2}", userId, UserPictureSize, UserPictureSize);

        // Make the API call
        FB.API(endpoint, HttpMethod.GET, (IGraphResult result) =>
        {
            // The lambda captures userId so the completion step knows which cache key applies.
            OnLoadUserPictureCompleted(userId, result, completionHandler);
        });
    }

    private static void OnLoadUserPictureCompleted(string userId, IGraphResult result, Action<Texture2D> completionHandler)
    {
        // Errors and cancellations reach the handler as null, and nothing is cached.
        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
        {
            if (completionHandler != null)
            {
                completionHandler(null);
            }
            return;
        }

        // With no handler, the result is dropped before any cache work.
        if (completionHandler == null)
        {
            return;
        }

        var texture = result.Texture;
        // The cache is checked before caching, so a second response for the same user is detected.
        var cachedTexture = GetCachedUserPicture(userId);
        if (texture != null)
        {
            // An invalid download is destroyed and reported as null, the same as a failure.
            if (TextureUtility.IsInvalidWWWTexture(texture))
            {
                Destroy(texture);
                texture = null;
            }
            else if (cachedTexture != null)
            {
                // Another request cached this user's picture first: hand out that one, which its
                // callers may already show.
                Destroy(texture);
                // Callers always get the texture already in the cache, so every holder of that
                // user's picture shares one object.
                texture = cachedTexture;
            }
            else
            {
                // The name is the key CacheUserPicture stores under, so it must be set before that
                // call.
                texture.name = userId;
                CacheUserPicture(texture);
            }
        }

        // Invoke handler
        completionHandler(texture);
    }

    /// <summary>
    /// Get cached picture of specified user (if it exists)
    /// </summary>
    public static Texture2D GetCachedUserPicture(string usedId)
    {
        Texture2D texture = null;
        // TryGetValue leaves texture null on a miss, so an uncached user returns null.
        userPictureCacheLookup.TryGetValue(usedId, out texture);
        return texture;
    }

    private static void CacheUserPicture(Texture2D texture)
    {
        // A size of zero or less disables caching entirely.
        if (PictureCacheSize <= 0)
        {
            return;
        }

        if (userPictureCache.Count >= PictureCacheSize)
        {
            // Nothing is evicted when the cache is full: the 21st distinct user's texture goes
            // back uncached, and the next request for that user downloads a new texture.
            return;
        }

        // Add texture to cache list
        if (!userPictureCache.Contains(texture))
        {
            userPictureCache.Add(texture);
        }

        // Remove previous texture for this user in lookup
        if (userPictureCacheLookup.ContainsKey(texture.name))
        {
            // Replacing a user's entry destroys the old texture, so anyone still holding it loses
            // it.
            Destroy(userPictureCacheLookup[texture.name]);
        }

        // Add texture to cache lookup (for easier retrieval)
        userPictureCacheLookup[texture.name] = texture;
    }

    public static void ClearUserPictureCache()
    {
        // This destroys every cached texture, including ones callers still display, then empties
        // both collections so they stay in step.
        for (int i = 0; i < userPictureCache.Count; i++)
        {
            if (userPictureCache[i] != null)
            {
                Destroy(userPictureCache[i]);
            }
        }

        userPictureCache.Clear();
        userPictureCacheLookup.Clear();
    }

    /// <summary>
    /// The texture must not be null, since its name keys the lookup; it is removed from both
    /// collections before it is destroyed.
    /// </summary>
    public static void DestroyCachedPictureTexture(Texture2D texture)
    {
        userPictureCache.Remove(texture);
        userPictureCacheLookup.Remove(texture.name);
        Destroy(texture);
    }

    #endregion

    #region Achievement

    public static void GetUserAchievements()
    {
        // Requests up to 100 achievements for the session user; nothing beyond that first page is
        // fetched.
        FB.API("/me/achievements?limit=100", HttpMethod.GET, OnGetUserAchievementsCompleted);
    }

    private static void OnGetUserAchievementsCompleted(IGraphResult result)
    {
        // The list is reset first, so a failed fetch leaves null rather than the earlier list.
        userAchievements = null;

        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
        {
            Debug.LogWarning("Get user achievements failed: " + result.Error);
        }
        else
        {
            Debug.Log("Get user achievements succeeded.");

            userAchievements = new List<FacebookAchievement>();

            var resultDictionary = result.ResultDictionary;
            // The expected shape is a data array whose elements hold data.achievement.id; an
            // element missing any level is skipped and does not stop parsing.
            if (resultDictionary != null && resultDictionary.ContainsKey("data"))
            {
                var achievementList = resultDictionary["data"] as List<object>;
                if (achievementList != null)
                {
                    foreach (var achievementObject in achievementList)
                    {
                        var achievementDict = achievementObject as Dictionary<string, object>;
                        if (achievementDict != null && achievementDict.ContainsKey("data"))
                        {
                            var dataNode = achievementDict["data"] as Dictionary<string, object>;
                            if (dataNode != null && dataNode.ContainsKey("achievement"))
                            {
                                var achievementNode = dataNode["achievement"] as Dictionary<string, object>;
                                if (achievementNode != null)
                                {
                                    var achievement = new FacebookAchievement();
                                    Utilities.TryGetValue(achievementNode, "id", out achievement.id);
                                    userAchievements.Add(achievement);

                                    Debug.Log("User achievement: " + achievement.id);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Fires on both outcomes: null after a failure, and a list that may be empty after
        // success.
        if (GetUserAchievementsCompletedEvent != null)
        {
            GetUserAchievementsCompletedEvent(userAchievements);
        }
    }

    private static void OnPostUserAchievementCompleted(IGraphResult result, string facebookAchievementId)
    {
        // Success means only that there was no error and no cancel; the response body is not
        // inspected.
        bool isSucceeded = false;

        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
        {
            Debug.LogWarning("Post achievement failed: " + result.Error);
        }
        else
        {
            Debug.Log("Post achievement succeeded.");
            isSucceeded = true;
        }

        if (PostUserAchievementCompletedEvent != null)
        {
            PostUserAchievementCompletedEvent(isSucceeded, facebookAchievementId);
        }
    }

    /// <summary>
    /// Checks if the achievement is already completed by current user
    /// </summary>
    /// <returns><c>true</c>, if completed by current user was achievemented, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public static bool IsAchievementCompletedByCurrentUser(AchievementId id)
    {
        if (userAchievements == null)
        {
            // Unknown achievement state counts as not completed.
            return false;
        }

        var achievementData = AchievementManager.GetAchievementData(id);

        foreach (var userAchievement in userAchievements)
        {
            // The match is on the Facebook id taken from AchievementManager's data, not on the
            // AchievementId itself.
            if (userAchievement.id == achievementData.facebookId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds the published user achievement id to list
    /// </summary>
    /// <param name="id">Identifier.</param>
    public static void AddPublishedUserAchievement(string id)
    {
        if (userAchievements == null)
        {
            // Creating the list here lets an id be recorded before any fetch, and later queries
            // then treat achievements as loaded.
            userAchievements = new List<FacebookAchievement>();
        }

        for (int i = 0; i < userAchievements.Count; i++)
        {
            // Duplicates are ignored, so the list holds each id once.
            if (userAchievements[i].id == id)
            {
                // ID is already in the list.
                return;
            }
        }

        var achievement = new FacebookAchievement();
        achievement.id = id;
        userAchievements.Add(achievement);
    }

    /// <summary>
    /// Gets the unpublished user achievements.
    /// This includes all unpublished achievements completed by player along unpublished achievements
    /// </summary>
    /// <returns>The unpublished user achievements.</returns>
    public static List<FacebookAchievement> GetUnpublishedUserAchievements()
    {
        if (userAchievements == null)
        {
            // Null means the fetch has not produced a list; an empty result instead means nothing
            // is left to publish.
            return null;
        }

        List<FacebookAchievement> result = new List<FacebookAchievement>();

        // Populate achievements completed by player but is still unpublished
        foreach (var achievementData in AchievementManager.achievementDataList)
        {
            bool isPublished = false;
            for (int i = 0; i < userAchievements.Count; i++)
            {
                if (userAchievements[i].id == achievementData.facebookId)
                {
                    isPublished = true;
                    break;
                }
            }

            bool isCompleted = AchievementManager.IsAchievementCompleted(achievementData.id);

            // An achievement completed locally whose facebookId is not in userAchievements is
            // returned; one already listed, or not yet completed, is skipped.
            if (!isPublished && isCompleted)
            {
                var achievement = new FacebookAchievement();
                achievement.id = achievementData.facebookId;
                result.Add(achievement);
            }
        }

        return result;
    }

    /// <summary>
    /// Post achievement to Facebook
    /// </summary>
    /// <param name="facebookAchievementId">URL of the achievement's Open Graph object</param>
    public static void PostUserAchievement(string facebookAchievementId)
    {
        Debug.Log("Post achievement: " + facebookAchievementId);

        var paramsTable = new WWWForm();
        paramsTable.AddField("achievement", facebookAchievementId);

        // This does not change userAchievements, since AddPublishedUserAchievement is what records
        // an id; the lambda keeps the id so the completion event can report which achievement was
        // posted.
        FB.API("/me/achievements", HttpMethod.POST, (IGraphResult result) =>
        {
            OnPostUserAchievementCompleted(result, facebookAchievementId);
        }, paramsTable);
    }

    public static event Action<List<FacebookAchievement>> GetUserAchievementsCompletedEvent;
    /// <summary>
    /// Carries the success flag and the Facebook achievement id that was posted.
    /// </summary>
    public static event Action<bool, string> PostUserAchievementCompletedEvent;

    #endregion
    
    #region Score

    /// <summary>
    /// Shared by PostScore and PostArenaScore, so listeners cannot tell which kind of post
    /// finished.
    /// </summary>
    public static event Action<bool> PostScoreCompletedEvent;

    public static void PostScore(int score, LeaderboardType type)
    {
        if (!IsLoggedIn())
        {
            Debug.Log("Cannot post score: Not logged in.");
            return;
        }

        if (currentFacebookUser == null)
        {
            Debug.Log("Cannot post score: Current user info not loaded.");
            // Returns with only a log message; no completion event fires on this path.
            return;
        }

        PostScore(GetUserId(), currentFacebookUser.name, score, type);
    }

    public static void PostScore(string userId, string userName, int score, LeaderboardType type)
    {
        // Coroutines need a live MonoBehaviour; without the instance nothing is sent and no event
        // fires.
        if (instance == null)
        {
            return;
        }

        instance.StartCoroutine(instance.PostingScore(userId, userName, score, type));
    }

    private IEnumerator PostingScore(string userId, string userName, int score, LeaderboardType type)
    {
        var url = GameServerAPI.PostScoreUrl;

        var formData = new WWWForm();
        formData.AddField("user_id", userId);
        formData.AddField("user_name", userName);
        formData.AddField("scores", score);
        // The leaderboard enum is sent as its integer value.
        formData.AddField("leaderboard_id", (int)type);

        var accessToken = string.Empty;
        if (AccessToken.CurrentAccessToken != null)
        {
            accessToken = AccessToken.CurrentAccessToken.TokenString;
        }
        // The field is always sent, and it is empty when there is no session.
        formData.AddField("access_token", accessToken);

        var isSucceeded = false;

        using (var www = new WWW(url, formData))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Post score failed: " + www.error);
            }
            else
            {
                Debug.Log(www.text);

                var resultObject = Json.Deserialize(www.text) as Dictionary<string, object>;
                if (resultObject != null && resultObject.ContainsKey("success"))
                {
                    // Success needs a JSON object whose success value's text parses as a bool:
                    // true or "true" counts, but 1 does not, and any other reply stays false.
                    bool.TryParse(resultObject["success"].ToString(), out isSucceeded);
                }
            }
        }

        OnPostScoreCompleted(isSucceeded);
    }

    #endregion
    
    #region Arena Score

    public static void PostArenaScore(CharacterId characterId, ArenaId arenaId, int playerLevel, int score)
    {
        if (!IsLoggedIn())
        {
            Debug.Log("Cannot post score: Not logged in.");
            return;
        }

        if (currentFacebookUser == null)
        {
            Debug.Log("Cannot post score: Current user info not loaded.");
            return;
        }

        PostArenaScore(GetUserId(), currentFacebookUser.name, characterId, arenaId, playerLevel, score);
    }

    public static void PostArenaScore(string userId, string userName, CharacterId characterId, ArenaId arenaId, int playerLevel, int score)
    {
        if (instance == null)
        {
            return;
        }

        instance.StartCoroutine(instance.PostingArenaScore(userId, userName, characterId, arenaId, playerLevel, score));
    }

    private IEnumerator PostingArenaScore(string userId, string userName, CharacterId characterId, ArenaId arenaId, int playerLevel, int score)
    {
        // The user id and name are escaped for the URL, for example "A B" becomes "A%20B"; the
        // enums are formatted by their member names.
        var url = string.Format(GameServerAPI.PostArenaScoreUrlFormat,
                                Uri.EscapeDataString(userId),
                                Uri.EscapeDataString(userName),
                                characterId,
                                arenaId,
                                playerLevel,
                                score);

        Debug.Log(url);

        var isSucceeded = false;

        var form = new WWWForm();
        // Passing a form makes WWW send a POST; the data travels in the URL, and this field only
        // gives the form content.
        form.AddField("Dummy", string.Empty);

        using (var www = new WWW(url, form))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Post score failed: " + www.error);
            }
            else
            {
                Debug.Log(www.text);

                var resultObject = Json.Deserialize(www.text) as Dictionary<string, object>;
                if (resultObject != null && resultObject.ContainsKey("success"))
                {
                    bool.TryParse(resultObject["success"].ToString(), out isSucceeded);
                }
            }
        }

        OnPostScoreCompleted(isSucceeded);
    }

    #endregion

    #region Post Score

    private static void OnPostScoreCompleted(bool result)
    {
        if (PostScoreCompletedEvent != null)
        {
            PostScoreCompletedEvent(result);
        }

        Debug.Log("Post score completed:" + result);
    }

    #endregion

    #region Scores

    /// <summary>
    /// Receives null when the request or parsing fails, otherwise the list; it is shared by
    /// GetScores and GetArenaScores.
    /// </summary>
    public static event Action<List<ScoreInfo>> GetScoresCompletedEvent;

    public static void GetScores(LeaderboardType type)
    {
        if (!IsLoggedIn())
        {
            Debug.Log("Cannot get scores: Not logged in.");
            return;
        }

        GetScores(GetUserId(), type);
    }

    public static void GetScores(string userId, LeaderboardType type)
    {
        if (instance == null)
        {
            return;
        }

        instance.StartCoroutine(instance.GettingScores(userId, type));
    }

    private IEnumerator GettingScores(string userId, LeaderboardType type)
    {
        var url = GameServerAPI.GetScoresUrl;
        // For example, user id 123 and leaderboard value 2 append "/123/2".
        url += "/" + userId;
        url += "/" + (int)type;

        List<ScoreInfo> scoreList = null;

        using (var www = new WWW(url))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Get scores failed: " + www.error);
            }
            else
            {
                Debug.Log(www.text);

                var dataObjectList = Json.Deserialize(www.text) as List<object>;
                if (dataObjectList != null)
                {
                    scoreList = new List<ScoreInfo>();

                    foreach (var dataObject in dataObjectList)
                    {
                        var dict = dataObject as Dictionary<string, object>;
                        if (dict == null)
                        {
                            // The first element that is not an object ends the loop; entries
                            // parsed before it are kept.
                            break;
                        }

                        var scoreInfo = new ScoreInfo();
                        Utilities.TryGetValue(dict, "fb_id", out scoreInfo.userId);
                        Utilities.TryGetValue(dict, "fb_name", out scoreInfo.userName);

                        if (dict.ContainsKey("scores"))
                        {
                            // TryParse writes 0 when the value cannot be parsed.
                            int.TryParse(dict["scores"].ToString(), out scoreInfo.score);
                        }

                        if (dict.ContainsKey("rank"))
                        {
                            int.TryParse(dict["rank"].ToString(), out scoreInfo.rank);
                        }

                        scoreList.Add(scoreInfo);
                    }
                }
            }
        }

        List<ScoreInfo> sortedScoreList = null;
        if (scoreList != null)
        {
            // Server ranks are replaced by positions in a stable descending sort, so ties keep
            // server order and get consecutive ranks: scores 50, 80, 80 become 80, 80, 50 with
            // ranks 1, 2, 3.
            sortedScoreList = scoreList.OrderByDescending(a => a.score).ToList();
            for (int i = 0; i < sortedScoreList.Count; i++)
            {
                sortedScoreList[i].rank = i + 1;
            }
        }

        OnGetScoresCompleted(sortedScoreList);
    }

    #endregion

    #region Arena Scores

    public static void GetArenaScores(ArenaId arenaId)
    {
        if (!IsLoggedIn())
        {
            Debug.Log("Cannot get scores: Not logged in.");
            return;
        }

        GetArenaScores(GetUserId(), arenaId);
    }

    public static void GetArenaScores(string userId, ArenaId arenaId)
    {
        if (instance == null)
        {
            return;
        }

        instance.StartCoroutine(instance.GettingArenaScores(userId, arenaId));
    }

    private IEnumerator GettingArenaScores(string userId, ArenaId arenaId)
    {
        // The user id is inserted as given, and the arena is formatted by its enum name.
        var url = string.Format(GameServerAPI.GetArenaScoresUrlFormat, userId, arenaId.ToString());

        List<ScoreInfo> scoreList = null;

        var form = new WWWForm();
        form.AddField("Dummy", string.Empty);

        using (var www = new WWW(url, form))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Get scores failed: " + www.error);
            }
            else
            {
                Debug.Log(www.text);

                var dataObjectList = Json.Deserialize(www.text) as List<object>;
                if (dataObjectList != null)
                {
                    scoreList = new List<ScoreInfo>();
                    List<string> scoreUserIds = new List<string>();

                    foreach (var dataObject in dataObjectList)
                    {
                        var dict = dataObject as Dictionary<string, object>;
                        if (dict == null)
                        {
                            break;
                        }

                        // ArenaScoreInfo entries sit in a List<ScoreInfo>, so listeners cast them
                        // to read level, arena and character.
                        var scoreInfo = new ArenaScoreInfo();

                        Utilities.TryGetValue(dict, "user_id", out scoreInfo.userId);
                        Utilities.TryGetValue(dict, "user_name", out scoreInfo.userName);

                        if (dict.ContainsKey("score"))
                        {
                            int.TryParse(dict["score"].ToString(), out scoreInfo.score);
                        }

                        // The null check matters because calling ToString on a JSON null rank
                        // would throw; a missing rank keeps its default.
                        if (dict.ContainsKey("rank") && dict["rank"] != null)
                        {
                            int.TryParse(dict["rank"].ToString(), out scoreInfo.rank);
                        }

                        if (dict.ContainsKey("player_level"))
                        {
                            int.TryParse(dict["player_level"].ToString(), out scoreInfo.playerLevel);
                        }

                        if (dict.ContainsKey("arena_id"))
                        {
                            var arenaIdString = dict["arena_id"].ToString();
                            // Only an exact member name is accepted; any other value leaves
                            // arenaId at its default.
                            if (Enum.IsDefined(typeof(ArenaId), arenaIdString))
                            {
                                scoreInfo.arenaId = (ArenaId)Enum.Parse(typeof(ArenaId), arenaIdString);
                            }
                        }

                        if (dict.ContainsKey("character_id"))
                        {
                            var characterIdString = dict["character_id"].ToString();
                            if (Enum.IsDefined(typeof(CharacterId), characterIdString))
                            {
                                scoreInfo.characterId = (CharacterId)Enum.Parse(typeof(CharacterId), characterIdString);
                            }
                        }

                        // Keeps the first entry for each user id in server order and drops entries
                        // without an id; the server's ranks are kept and not recomputed.
                        if (scoreInfo.userId != null && !scoreUserIds.Contains(scoreInfo.userId))
                        {
                            scoreList.Add(scoreInfo);
                            scoreUserIds.Add(scoreInfo.userId);
                        }
                    }
                }
            }
        }

        OnGetScoresCompleted(scoreList);
    }

    #endregion

    #region Get Scores

    private static void OnGetScoresCompleted(List<ScoreInfo> result)
    {
        if (GetScoresCompletedEvent != null)
        {
            GetScoresCompletedEvent(result);
        }

        Debug.Log("Get scores completed: " + (result != null ? result.Count.ToString() : "null"));
    }

    public static bool IsCurrentUserScore(ScoreInfo scoreInfo)
    {
        if (!IsLoggedIn())
        {
            return false;
        }

        // Compares against the access token's id, and returns false whenever the user is logged
        // out.
        return scoreInfo.userId == GetUserId();
    }

    #endregion
}
