using System;
using System.Globalization;

public static class WWWExtensions
{
    public const string HeaderLastModified = "LAST-MODIFIED";

    /// <summary>
    /// Returns null when headers are missing, the Last-Modified header is absent or empty, or
    /// parsing fails.
    /// </summary>
    public static DateTime? GetLastModifiedDateTime(this UnityEngine.WWW www)
    {
        if (www.responseHeaders == null)
        {
            return null;
        }

        string lastModifiedAsString = null;
        www.responseHeaders.TryGetValue(HeaderLastModified, out lastModifiedAsString);

        if (String.IsNullOrEmpty(lastModifiedAsString))
        {
            return null;
        }

        DateTime lastModifiedAsDate = default(DateTime);
        // HTTP dates are in English whatever the device's culture. A value with a GMT designator
        // is converted to local time.
        if (!DateTime.TryParse(lastModifiedAsString, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastModifiedAsDate))
        {
            return null;
        }

        return lastModifiedAsDate;
    }
}
