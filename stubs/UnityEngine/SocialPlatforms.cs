// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: plain, so far only the local
// user's sign-in that the code asks for. The active platform is a local one until a plug-in (Google
// Play Games' Activate) puts its own in place; a sign-in asked for succeeds at once as the user the
// platform names, as a user granting it would.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    /// <summary>The user on this machine: signing in always succeeds and calls back at once.</summary>
    internal sealed class LocalUser : ILocalUser
    {
        public LocalUser(string userName) { this.userName = userName; }
        public string userName { get; }
        public string id { get { return userName; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }

        internal void SignOut() { authenticated = false; }
    }

    internal sealed class LocalPlatform : ISocialPlatform
    {
        public ILocalUser localUser { get; } = new LocalUser("Local User");
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The platform in use; a plug-in's Activate replaces it.</summary>
        internal static ISocialPlatform Active = new LocalPlatform();

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}
