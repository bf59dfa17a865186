using System;

public static class GameBundleUtility
{
	/// <summary>
	/// Compares dotted versions part by part as numbers, a missing part counting as 0: below 0 when
	/// a is older than b, 0 when equal, above 0 when newer. E.g. "1.2" against "1.10.0" is below 0.
	/// </summary>
	public static int CompareVersion(string a, string b)
	{
		string[] partsA = (a ?? "").Split('.');
		string[] partsB = (b ?? "").Split('.');
		for (int i = 0; i < Math.Max(partsA.Length, partsB.Length); i++)
		{
			int numberA = i < partsA.Length ? ParsePart(partsA[i]) : 0;
			int numberB = i < partsB.Length ? ParsePart(partsB[i]) : 0;
			if (numberA != numberB)
				return numberA.CompareTo(numberB);
		}
		return 0;
	}

	static int ParsePart(string part)
	{
		int number;
		int.TryParse(part, out number);
		return number;
	}

	/// <summary>
	/// A byte count for people, e.g. 5242880 gives "5.0 MB" and 512 gives "512 B".
	/// </summary>
	public static string BytesToString(long bytes)
	{
		string[] units = { "B", "KB", "MB", "GB", "TB" };
		double size = bytes;
		int unit = 0;
		while (Math.Abs(size) >= 1024 && unit < units.Length - 1)
		{
			size /= 1024;
			unit++;
		}
		return unit == 0 ? bytes + " B" : string.Format("{0:0.0} {1}", size, units[unit]);
	}
}
