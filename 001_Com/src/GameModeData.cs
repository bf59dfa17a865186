/*
 * Asset for one game mode: unlocked by default, and selecting it opens that mode's view.
 */
using UnityEngine;

public class GameModeData : ScriptableObject {
	public GameMode gameMode;

	[TextArea]
	public string lockMessage;

	public virtual bool IsLocked() {
		return false;
	}

	public virtual void OnGameModeSelected() {
		GameModesPanelController.instance.ShowGameModeView(gameMode, false);
	}
}
