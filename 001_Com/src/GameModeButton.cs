/*
 * A button for one game mode. It shows a lock label while the mode is locked. On click, it either
 * shows the mode's lock message or tells the mode data it was selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeButton : Button
{
    public GameModeData gameModeData;
    public GameObject labelLock;

    protected override void Start()
    {
        base.Start();

        // The lock label is only updated in play mode.
        if (!Application.isPlaying)
            return;

        // Show/hide label lock object
        labelLock.SetActive(gameModeData.IsLocked());
    }

    public virtual void ShowLockMessage()
    {
        MessageBox.instance.Show(gameModeData.lockMessage, MessageBoxButtons.Ok, null);
    }

    public virtual void OnClick()
    {
        if (gameModeData.IsLocked())
        {
            this.ShowLockMessage();
            return;
        }

        gameModeData.OnGameModeSelected();
    }
}
