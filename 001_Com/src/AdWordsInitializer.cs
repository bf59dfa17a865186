/*
 * Registers conversion tracking when the object starts, passing the constant Android and iOS IDs,
 * iOS install label and value to AdWordsConversionReporter.Init.
 */
using UnityEngine;

public class AdWordsInitializer : MonoBehaviour
{
    const string AndroidTrackingID = "YOUR_ADWORDS_CONVERSION_ID";
    const string iOSTrackingID = "YOUR_ADWORDS_CONVERSION_ID";
    const string iOSInstallTrackingLabel = "YOUR_IOS_INSTALL_TRACKING_LABEL";
    const string iOSInstallTrackingValue = "0.00";

    void Start()
    {
        AdWordsConversionReporter.Init(AndroidTrackingID, true, iOSTrackingID, iOSInstallTrackingLabel, iOSInstallTrackingValue);
    }
}
