public static class PathHelper
{
	/// <summary>
	/// Joins two parts of a path with one '/', e.g. "a/" and "/b" give "a/b".
	/// </summary>
	public static string Combine(string a, string b)
	{
		if (string.IsNullOrEmpty(a))
			return b;
		if (string.IsNullOrEmpty(b))
			return a;
		return a.TrimEnd('/', '\\') + "/" + b.TrimStart('/', '\\');
	}
}
