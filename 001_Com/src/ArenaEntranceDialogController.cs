/*
 * Confirms entry into an arena. Show fills in the entrance fee, enables the start button only when
 * arenaInfo.CanEnter() allows it, and opens the cron panel alongside the dialog; Close closes that
 * panel again. EnterArena deducts the fee, refreshes the cron count, records the arena and
 * character, then loads the Arena scene. It uses the values Show stored, so Show must be called
 * first.
 */
using UnityEngine;
using UnityEngine.UI;


public class ArenaEntranceDialogController : UIViewController
{
    public PlayerCronPanelController playerCronPanelController;
    public Text textEntranceFee;
    public Button buttonStart;

    ArenaInfo arenaInfo;
    CharacterId characterId;

    public void Show(ArenaInfo arenaInfo, CharacterId characterId)
    {
        // Show start arena option
        if (this.CanShowView() && playerCronPanelController != null)
            playerCronPanelController.Show();

        this.arenaInfo = arenaInfo;
        this.characterId = characterId;

        textEntranceFee.text = GameData.GetFormattedCurrencyWithUnit(arenaInfo.entranceFee);
        buttonStart.interactable = arenaInfo.CanEnter();

        // Show dialog
        this.Show();
    }

    public override void Close()
    {
        // Close start arena option
        if (this.CanCloseView() && playerCronPanelController != null)
            playerCronPanelController.Close();

        base.Close();
    }

    public void EnterArena()
    {
        // The fee is deducted first, so the cron count refreshed next already reflects it.
        GameDataManager.gameData.SubstractCurrency(arenaInfo.entranceFee);

        if (playerCronPanelController != null)
            playerCronPanelController.UpdateCronCount();

        // Set before the scene change, so the chosen arena and character are recorded by the time
        // Arena loads.
        ArenaLevelDataManager.SetEntranceInfo(arenaInfo.arenaId, characterId);

        GameSceneManager.GoToScene("Arena", false);
    }
}
