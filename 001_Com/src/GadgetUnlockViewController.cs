/*
 * Announces an unlocked gadget. Show(gadgetId) stores the id, fills the name and icon from
 * GadgetInfoManager, then opens the view through the base Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class GadgetUnlockViewController : UIViewController
{
    public Text textGadgetName;
    public Image imageGadgetIcon;

    public GadgetId gadgetId { get; private set; }

    public void Show(GadgetId gadgetId)
    {
        this.gadgetId = gadgetId;

        var gadgetInfo = GadgetInfoManager.GetGadgetInfo(gadgetId);
        this.textGadgetName.text = gadgetInfo.name;
        this.imageGadgetIcon.sprite = GadgetInfoManager.LoadGadgetIcon(gadgetId);

        this.Show();
    }
}
