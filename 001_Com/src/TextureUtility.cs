using UnityEngine;

public static class TextureUtility
{
	/// <summary>
	/// A failed WWW download gives an 8x8 placeholder texture, which counts as invalid, as null does.
	/// </summary>
	public static bool IsInvalidWWWTexture(Texture2D texture)
	{
		return WWWHelper.IsInvalidTexture(texture);
	}
}
