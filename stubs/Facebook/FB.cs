// Stand-in for the Facebook SDK for Unity (Facebook.Unity): plain, no sign-in or network. So far
// only what the score share calls: the SDK reports itself not initialized, so the game takes its
// web share path.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "")
        {
            Debug.Log("[facebook] feed share: " + linkName + " " + linkCaption);
        }
    }
}
