/*
 * Opens the pause menu, but only while the game state is Started.
 */
using UnityEngine;

public class ButtonPauseMenu : MonoBehaviour {
	public void ShowMenu()
	{
		if (Singleton<GameManager>.instance.gameState != GameState.Started)
			return;

		Singleton<GameUIManager>.instance.pauseMenu.Show();
	}
}
