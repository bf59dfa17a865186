/*
 * Game mode button subclass that adds only a scene-name constant to GameModeButton.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game mode button for opening Hari Raya special level
/// </summary>
public class GameModeButton_HariRayaSpecial : GameModeButton
{
	private const string HariRayaLevelScene = "HariRayaLevel";
}
