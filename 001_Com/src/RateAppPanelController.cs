/*
 * Asks the user to rate the app with a one-to-five star picker and decides when the request may
 * appear again. The schedule is kept in PlayerPrefs as a stop flag and a next-prompt Unix
 * timestamp stored as a string. ShouldPromptRateApp is the static check callers use; Rate and Skip
 * either move the next time forward or stop prompting, and Rate then offers email feedback. The
 * panel is found or instantiated lazily on first access.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Advertisements;

public class RateAppPanelController : UIViewController
{
    private const string RateAppPanelPrefabInResources = "UI/RateAppPanel";
    private const string KeyShouldPromptRateApp = "ShouldPromptRateApp";
    private const string KeyNextPromptRateAppTime = "NextPromptRateAppTime";

    private const int ShowUpInterval_Default = 600; // 10 * 60 sec i.e. 10 mins.
    private const int ShowUpInterval_AfterFirstRate = 2628000; // 30 (ave days in month) * 24 (hr / day) * 60 (mins / hr) * 60 (sec / min) i.e. 1 month.

    private const int MaxStarCount = 5;

    protected static RateAppPanelController _instance;

    public string messageRequestFeedback;

    public string feedbackEmailRecipient;
    public string feedbackEmailSubject;
    public string feedbackEmailBody;

    public Toggle[] stars = new Toggle[0];

    public static RateAppPanelController instance
    {
        get
        {
            if (_instance == null)
            {
                // A panel already in the scene is reused before the prefab is loaded from
                // Resources.
                _instance = (RateAppPanelController)FindObjectOfType(typeof(RateAppPanelController));
                if (_instance == null)
                {
                    GameObject prefab = Resources.Load<GameObject>(RateAppPanelPrefabInResources);
                    GameObject instance = Instantiate(prefab);
                    _instance = instance.GetComponent<RateAppPanelController>();
                }
            }
            return _instance;
        }
    }



    private int _starCount = 1;
    public int starCount
    {
        get { return _starCount; }
        private set
        {
            // A click that maps to index -1 (a toggle not in the array) gives 0 and is raised to 1
            // star; with five toggles, a value of 7 becomes 5.
            _starCount = Mathf.Clamp(value, 1, stars.Length);
            UpdateStarToggles();
        }
    }



    /// <summary>
    /// Checks if app should display rating request
    /// </summary>
    public static bool ShouldPromptRateApp()
    {
        // This defaults to true, so prompting stays on until StopPromptRateApp writes false.
        bool result = PlayerPrefsExtensions.Get(KeyShouldPromptRateApp, true);

        if (result)
        {
            // The first time this runs there is no stored time, so one is set 10 minutes ahead,
            // and the first prompt comes at least 10 minutes after that first check.
            if (!PlayerPrefs.HasKey(KeyNextPromptRateAppTime))
            {
                SetNextPromptRateAppTimeAfterInterval(ShowUpInterval_Default);
            }

            double currentTimestamp = DateTimeHelper.ConvertDateTimeToUnixTimestamp(DateTime.Now);
            double nextPromptTime = GetNextPromptRateAppTime();
            // For example, a stored time of now + 600 keeps the result false until 600 seconds
            // have passed.
            if (currentTimestamp < nextPromptTime)
            {
                // Next prompt time has not come yet, skip prompt
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Stopss checking of rate app.
    /// </summary>
    private static void StopPromptRateApp()
    {
        PlayerPrefsExtensions.Set(KeyShouldPromptRateApp, false);
    }

    /// <summary>
    /// Gets unix timestamp of next prompt time from playerprefs
    /// </summary>
    /// <returns></returns>
    private static double GetNextPromptRateAppTime()
    {
        DateTime defualtDateTime = DateTime.Now.AddSeconds(ShowUpInterval_Default);
        double defaultUnixTimestamp = DateTimeHelper.ConvertDateTimeToUnixTimestamp(defualtDateTime);

        // The fallback of now plus 10 minutes is used only when the key is missing; the stored
        // string is parsed back into a double.
        return double.Parse(PlayerPrefsExtensions.Get<string>(KeyNextPromptRateAppTime, defaultUnixTimestamp.ToString()));
    }

    /// <summary>
    /// Sets next prompt time from current time + specified interval
    /// </summary>
    /// <param name="interval">Interval/seconds from current time</param>
    private static void SetNextPromptRateAppTimeAfterInterval(int interval)
    {
        DateTime nextPromptDateTime = DateTime.Now.AddSeconds(interval);
        double timestamp = DateTimeHelper.ConvertDateTimeToUnixTimestamp(nextPromptDateTime);
        SetNextPromptRateAppTime(timestamp);
    }

    /// <summary>
    /// Sets next prompt time to playerprefs with unix time stamp.
    /// </summary>
    /// <param name="timestamp">Next prompt unix timestamp.</param>
    private static void SetNextPromptRateAppTime(double timestamp)
    {
        PlayerPrefsExtensions.Set(KeyNextPromptRateAppTime, timestamp.ToString());
    }

    /// <summary>
    /// Each time the panel opens, the picker is reset to the full 5 stars, and the starCount setter
    /// updates the toggles.
    /// </summary>
    protected override void ActivateView()
    {
        base.ActivateView();

        // Initialize with full star
        starCount = MaxStarCount;
    }

    public void Rate()
    {
        // Only a full 5-star rating stops prompting and opens the store; 1 to 4 stars push the
        // next prompt about a month away.
        if (starCount == MaxStarCount) // Go to app store to rate
        {
            StopPromptRateApp();
            ApplicationInfo.GoToAppStoreLink();
        }
        else
        {
            SetNextPromptRateAppTimeAfterInterval(ShowUpInterval_AfterFirstRate);
        }


        // The feedback question is shown for any rating, and Close runs without waiting for the
        // answer, because the callback handles Yes by itself.
        MessageBox.instance.Show(messageRequestFeedback, MessageBoxButtons.YesNo, result =>
        {
            if (result == MessageBoxResult.Yes)
            {
                RequestEmailFeedback();
            }
        });
        Close();
    }

    public void Skip()
    {
        // Skipping leaves prompting enabled and schedules the next prompt 10 minutes later.
        SetNextPromptRateAppTimeAfterInterval(ShowUpInterval_Default);
        Close();
    }

    private void RequestEmailFeedback()
    {
        // The subject and body are escaped for the mailto query, while the recipient is inserted
        // as it is.
        string url = string.Format("mailto:{0}?subject={1}&body={2}", 
            feedbackEmailRecipient, 
            WWWHelper.EscapeURL(feedbackEmailSubject),
            WWWHelper.EscapeURL(feedbackEmailBody));
        Application.OpenURL(url);
    }

    private void UpdateStarToggles()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Toggles below starCount are turned on and the rest off, so with starCount 3, toggles
            // 0 to 2 are on and 3 to 4 are off.
            if (i < starCount)
            {
                stars[i].isOn = true;
            }
            else
            {
                stars[i].isOn = false;
            }
        }
    }

    public void OnStarToggleClick(Toggle star)
    {
        // The toggle's position gives the count, so clicking the third toggle (index 2) sets 3
        // stars.
        int index = Array.IndexOf(stars, star);
        starCount = index + 1;
    }
}
