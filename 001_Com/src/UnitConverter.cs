using UnityEngine;

/// <summary>
/// Converts between screen pixels and physical lengths, so touch controls feel the same size on
/// every screen density.
/// </summary>
public static class UnitConverter
{
	public const float CmPerInch = 2.54f;

	/// <summary>
	/// Used when the device does not report its density (Screen.dpi is 0 then): the baseline
	/// density of mobile screens.
	/// </summary>
	public const float FallbackDpi = 160f;

	/// <summary>
	/// Pixels in one centimetre of the screen: a distance in pixels divided by it gives
	/// centimetres, and centimetres multiplied by it give pixels.
	/// </summary>
	public static float ScreenPixelsPerCm
	{
		get
		{
			float dpi = Screen.dpi;
			if (dpi <= 0f)
			{
				dpi = FallbackDpi;
			}
			return dpi / CmPerInch;
		}
	}
}
