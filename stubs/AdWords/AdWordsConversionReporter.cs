// Stand-in for the Google AdWords conversion-tracking plug-in: its start is written to the log
// (`[adwords] …`); nothing is reported anywhere.
using UnityEngine;

public static class AdWordsConversionReporter
{
    public static void Init(string androidConversionId, bool isRepeatable, string iosConversionId, string iosLabel, string iosValue)
    {
        Debug.Log("[adwords] init " + androidConversionId + (isRepeatable ? " (repeatable)" : ""));
    }
}
