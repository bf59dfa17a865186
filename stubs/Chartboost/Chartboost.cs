// Stand-in for the Chartboost plug-in (ChartboostSDK): a rewarded video asked to cache is cached at
// once; one shown is written to the log (`[ads] …`) and, in the next frame, reported completed
// (watched to its end) and then closed. It never fails to load.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { Internal, NoAdFound }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public class Chartboost : MonoBehaviour
    {
        static bool rewardedVideoCached;

        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;

        public static bool hasRewardedVideo(CBLocation location) { return rewardedVideoCached; }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideoCached = true;
            Debug.Log("[ads] Chartboost rewarded video cached");
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!rewardedVideoCached) return;
            rewardedVideoCached = false;
            Debug.Log("[ads] Chartboost rewarded video shown: watched to the end");
            Engine.later.Enqueue(() =>
            {
                if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 0);
                if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
            });
        }
    }
}
