/// <summary>
/// Arena mode screen. Start takes the first entry of ArenaInfoManager.arenaInfoList and initializes
/// the menu, arena and character panels with it. PromptEnterArena opens the entrance dialog with
/// that arena and the character currently chosen in the character panel, so it depends on Start
/// having run.
/// </summary>
public class ArenaModePanelController : GameModeViewController
{
    public ArenaInfo arenaInfo { get; private set; }

    public ArenaMenuPanelController arenaMenuPanelController;
    public ArenaSelectionPanelController arenaSelectionPanelController;
    public ArenaCharacterSelectionPanelController arenaCharacterSelectionPanelController;
    public ArenaEntranceDialogController arenaEntranceDialogController;

    
    public void Start()
    {
        this.SelectArena(ArenaInfoManager.arenaInfoList[0]);
    }

    void SelectArena(ArenaInfo arenaInfo)
    {
        this.arenaInfo = arenaInfo;

        arenaMenuPanelController.Initialize(arenaInfo);
        arenaSelectionPanelController.Initialize(arenaInfo);
        arenaCharacterSelectionPanelController.Initialize(arenaInfo);
    }

    public void PromptEnterArena()
    {
        arenaEntranceDialogController.Show(this.arenaInfo, arenaCharacterSelectionPanelController.selectedCharacterId);
    }
}
