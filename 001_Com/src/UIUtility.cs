using System;

public static class UIUtility
{
	/// <summary>
	/// Minutes and seconds as "mm:ss", minutes counting whole hours too: 90 s gives "01:30".
	/// </summary>
	public static string GetTimerString(float seconds)
	{
		return GetTimerString(TimeSpan.FromSeconds(seconds));
	}

	public static string GetTimerString(TimeSpan time)
	{
		return string.Format("{0:00}:{1:00}", (int)time.TotalMinutes, time.Seconds);
	}
}
