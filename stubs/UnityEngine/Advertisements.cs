// Stand-in for UnityEngine.Advertisements (legacy Unity Ads): so far only the result type that its
// callers import; no ad is shown.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}
