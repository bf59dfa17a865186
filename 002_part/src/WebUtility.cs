/*
 * Checks internet access. It checks Unity's reachability flag first, then requests a URL, and
 * reports true only when the request finishes without error before the timeout.
 */
using System;
using System.Collections;
using UnityEngine;

public static class WebUtility
{
    public const string TestUrl = "http://www.google.com";
    public const float DefaultConnectionCheckTimeout = 10;

    public static IEnumerator CheckInternetConnection(Action<bool> completionHandler, string url = WebUtility.TestUrl, float timeout = WebUtility.DefaultConnectionCheckTimeout)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            completionHandler(false);
            yield break;
        }

        float timeStart = Time.time;
        WWW www = new WWW(url);

        while (!www.isDone)
        {
            // The timeout is measured in seconds of Time.time since the request began; when it
            // runs out, the request is disposed and the handler gets false.
            if (Time.time - timeStart > timeout)
            {
                www.Dispose();
                completionHandler(false);
                yield break;
            }
            yield return null;
        }

        if (!String.IsNullOrEmpty(www.error))
        {
            completionHandler(false);
        }
        else
        {
            completionHandler(true);
        }

        www.Dispose();
    }
}
