/*
 * A virtual pad button that shows the icon of the gadget saved in slot gadgetIndex for the
 * selected player's character. When no player is selected, or the slot holds GadgetId.Undefined,
 * the icon is hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GadgetButton : VirtualButton
{
    public int gadgetIndex;
    public Image imageIcon;

    IEnumerator Start()
    {
        // The first refresh waits for one fixed-update step after Start begins, not in the same
        // frame.
        yield return new WaitForFixedUpdate();
        this.UpdateImageIcon();
    }

    public void UpdateImageIcon()
    {
        var selectedPlayer = Singleton<PlayerCharactersManager>.instance.selectedPlayer;

        var gadgetId = GadgetId.Undefined;
        if (selectedPlayer != null)
        {
            var gameData = GameDataManager.gameData;
            var playerStatsData = gameData.GetPlayerStatsData(selectedPlayer.characterId);
            // gadgetIndex must be a valid index into equippedGadgets, or this line throws.
            gadgetId = playerStatsData.equippedGadgets[gadgetIndex];
        }

        if (gadgetId == GadgetId.Undefined)
        {
            imageIcon.gameObject.SetActive(false);
        }
        else
        {
            imageIcon.gameObject.SetActive(true);
            imageIcon.sprite = GadgetInfoManager.LoadGadgetIcon(gadgetId);
        }
    }
}
