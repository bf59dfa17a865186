/*
 * Sets up the arena menu tabs and switches between them. Initialize looks up the stored arena
 * record, or builds an empty one that carries the arena id. It passes the record to the info panel
 * and the arena id to the ranking panel. On the first call only, it turns on the initial toggle.
 * Toggle changes call OnMenuToggle, which finds the target view through the toggle's
 * ArenaMenuToggleTag. Switch then closes every other listed view before showing that one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaMenuPanelController : MonoBehaviour
{
    public ArenaInfoPanelController arenaInfoPanelController;
    public ArenaRankingPanelController arenaRankingPanelController;
    public UIViewController[] viewControllers;
    public Toggle initialSelectedToggle;

    bool isInitialized;


    public void Initialize(ArenaInfo arenaInfo)
    {
        // Get arena record
        var record = GameDataManager.gameData.GetArenaRecord(arenaInfo.arenaId);
        // A new record with only arenaId set lets the info panel show default values for an arena
        // that has not been played.
        if (record == null)
        {
            record = new ArenaRecord();
            record.arenaId = arenaInfo.arenaId;
        }

        // Setup info panel
        arenaInfoPanelController.Initialize(record);

        // Setup ranking panel
        arenaRankingPanelController.Initialize(arenaInfo.arenaId);

        // Reset tab panel
        if (!isInitialized)
        {
            initialSelectedToggle.isOn = true;
            // If the toggle was already on, setting isOn raises no change, so the switch is made
            // directly here.
            this.OnMenuToggle(initialSelectedToggle);
        }

        isInitialized = true;
    }

    public void Switch(UIViewController targetViewController)
    {
        // Close other view controllers
        foreach (var controller in viewControllers)
        {
            if (controller != targetViewController)
                controller.CloseImmediately();
        }

        // Show target view controller
        targetViewController.Show();
    }

    public void OnMenuToggle(Toggle sender)
    {
        // Toggles in a group also report being switched off; only the one being turned on switches
        // the view.
        if (sender.isOn)
        {
            var tag = sender.GetComponent<ArenaMenuToggleTag>();
            this.Switch(tag.targetViewController);
        }
    }
}
