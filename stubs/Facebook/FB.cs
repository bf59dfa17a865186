// Stand-in for the Facebook SDK for Unity (Facebook.Unity): plain, no network. FB.Init initializes
// it; a log-in the game asks for succeeds at once as the local user that the setting FACEBOOK_USER
// names (default "Local Player"; the id is a number derived from the name), granting the permissions
// asked for, as a user granting them would. The graph calls answer for that user: "/{id}" or "/me"
// (id, name), "/{id}/picture" (a blank 128x128 picture) and "/me/achievements" (GET lists, POST adds
// one, kept under {persistentDataPath}/Facebook/{id}/achievements.txt); any other call fails. The
// friends' scores come from the game server, not from here. Shares and requests are only logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class Utilities
    {
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            object found;
            if (dictionary != null && dictionary.TryGetValue(key, out found) && found is T)
            {
                value = (T)found;
                return true;
            }
            value = default(T);
            return false;
        }
    }

    public sealed class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static string UserName
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("FACEBOOK_USER");
                return string.IsNullOrEmpty(name) ? "Local Player" : name;
            }
        }

        /// <summary>A stable number from the name (FNV-1a), as Facebook ids are numbers.</summary>
        static string UserId
        {
            get
            {
                uint hash = 2166136261;
                foreach (char c in UserName) hash = (hash ^ c) * 16777619;
                return (100000000000UL + hash).ToString();
            }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("[facebook] init");
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn("read", permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn("publish", permissions, callback);
        }

        static void LogIn(string kind, IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var granted = new List<string>();
            if (AccessToken.CurrentAccessToken != null) granted.AddRange(AccessToken.CurrentAccessToken.Permissions);
            granted.AddRange((permissions ?? new string[0]).Except(granted));
            AccessToken.CurrentAccessToken = new AccessToken { UserId = UserId, TokenString = "local-token-" + UserId, Permissions = granted };
            Debug.Log("[facebook] log in with " + kind + " permissions " + string.Join(",", permissions ?? new string[0])
                + ": " + UserName + " (" + UserId + ")");
            if (callback != null)
            {
                callback(new Result { ResultDictionary = new Dictionary<string, object> { { "user_id", UserId }, { "access_token", AccessToken.CurrentAccessToken.TokenString } } });
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[facebook] log out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Answer(query, method, formData ?? new Dictionary<string, string>(), callback);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            var fields = new Dictionary<string, string>();
            if (formData != null) foreach (var field in formData.fields) fields[field.Key] = field.Value;
            Answer(query, method, fields, callback);
        }

        static string AchievementsPath
        {
            get { return Path.Combine(Application.persistentDataPath, "Facebook", UserId, "achievements.txt"); }
        }

        static void Answer(string query, HttpMethod method, IDictionary<string, string> formData, FacebookDelegate<IGraphResult> callback)
        {
            Debug.Log("[facebook] graph " + method + " " + query);
            var result = new Result();
            string path = query.Split('?')[0].Trim('/');
            string[] parts = path.Split('/');
            bool isUser = parts[0] == "me" || parts[0] == UserId;
            if (!IsLoggedIn)
            {
                result.Error = "not logged in";
            }
            else if (isUser && parts.Length == 1)
            {
                result.ResultDictionary = new Dictionary<string, object> { { "id", UserId }, { "name", UserName } };
            }
            else if (isUser && parts.Length == 2 && parts[1] == "picture")
            {
                result.Texture = new Texture2D(128, 128);
            }
            else if (isUser && parts.Length == 2 && parts[1] == "achievements")
            {
                var ids = File.Exists(AchievementsPath) ? File.ReadAllLines(AchievementsPath).ToList() : new List<string>();
                string posted;
                if (method == HttpMethod.POST && formData.TryGetValue("achievement", out posted))
                {
                    if (!ids.Contains(posted)) ids.Add(posted);
                    Directory.CreateDirectory(Path.GetDirectoryName(AchievementsPath));
                    File.WriteAllLines(AchievementsPath, ids);
                    result.ResultDictionary = new Dictionary<string, object> { { "success", true } };
                }
                else
                {
                    var data = ids.Select(id => (object)new Dictionary<string, object> {
                        { "data", new Dictionary<string, object> { { "achievement", new Dictionary<string, object> { { "id", id } } } } } }).ToList();
                    result.ResultDictionary = new Dictionary<string, object> { { "data", data } };
                }
            }
            else
            {
                result.Error = "unsupported graph call";
            }
            if (result.Error != null) Debug.Log("[facebook] graph error: " + result.Error);
            if (callback != null) callback(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            Debug.Log("[facebook] app request: " + title + " " + message);
            if (callback != null) callback(new Result());
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("[facebook] feed share: " + linkName + " " + linkCaption);
            if (callback != null) callback(new Result());
        }
    }
}

namespace Facebook.Unity.Settings
{
    /// <summary>The app id the editor's settings hold; none is set here.</summary>
    public class FacebookSettings : ScriptableObject
    {
        public static string AppId { get { return "0"; } }
    }
}
