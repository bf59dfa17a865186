// Stand-in for UnityEngine.Advertisements (legacy Unity Ads): an ad of any placement is always
// ready; one shown is written to the log (`[ads] …`) and reported, in the next frame, watched to its
// end (ShowResult.Finished).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady() { return true; }
        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[ads] Unity Ads show " + placementId + ": watched to the end");
            if (showOptions != null && showOptions.resultCallback != null)
            {
                Engine.later.Enqueue(() => showOptions.resultCallback(ShowResult.Finished));
            }
        }
    }
}
