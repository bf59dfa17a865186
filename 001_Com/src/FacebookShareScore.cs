/*
 * Shares a score and level on Facebook in one of two ways, chosen by useFacebookSdkFeedShare:
 * through the Facebook SDK feed dialog, or by opening the web feed dialog URL. Caption and
 * Description are format strings filled with the score as {0} and the level as {1}.
 */
using Facebook.Unity;
using System;
using UnityEngine;

public class FacebookShareScore : MonoBehaviour
{
    public string AppID;
    public string Link;
    public string Picture;
    public string Name;
    public string Caption;
    public string Description;
    public bool useFacebookSdkFeedShare;

    private string GetFormattedCaption(int score, int level)
    {
        // Example: the Caption "Scored {0} on level {1}" with 1500 and 3 gives "Scored 1500 on
        // level 3". A placeholder above {1} makes string.Format throw.
        return string.Format(Caption, score, level);
    }

    private string GetFormattedDescription(int score, int level)
    {
        return string.Format(Description, score, level);
    }

    public void ShareScoreOnFB(int score, int level)
    {
        if (useFacebookSdkFeedShare)
        {
            // When the SDK has not been initialized, this branch does nothing and no fallback to
            // the URL path is tried.
            if (FB.IsInitialized)
            {
                // new Uri throws on an empty or relative Link or Picture, so both must hold
                // absolute URLs.
                FB.FeedShare(
                    string.Empty,
                    new Uri(Link),
                    Name,
                    GetFormattedCaption(score, level),
                    GetFormattedDescription(score, level),
                    new Uri(Picture),
                    string.Empty);
            }
        }
        else
        {
            // Every value is escaped for the query.
            string url = $"https://www.facebook.com/dialog/feed?app_id={AppID}&link={EscapeQueryValue(Link)}&picture={EscapeQueryValue(Picture)}&name={EscapeQueryValue(Name)}&caption={EscapeQueryValue(GetFormattedCaption(score, level))}&description={EscapeQueryValue(GetFormattedDescription(score, level))}&redirect_uri=https://facebook.com/";
            // Hands the built URL to the platform, which usually opens it in a browser.
            Application.OpenURL(url);
        }
    }

    private string EscapeQueryValue(string val)
    {
        // Escaped for the query: a space becomes %20, and & # ? + = their own escapes.
        return Uri.EscapeDataString(val);
    }
}
