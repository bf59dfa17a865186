using System;

public static class DateTimeHelper
{
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Seconds since 1970-01-01 UTC; a local time is converted to UTC first.
	/// </summary>
	public static double ConvertDateTimeToUnixTimestamp(DateTime dateTime)
	{
		return (dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
	}
}
