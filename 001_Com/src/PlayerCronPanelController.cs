/*
 * Shows the player's currency as a count clamped to 0..999999. Activation copies the saved
 * currency into it, and the level result view animates cronCount directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCronPanelController : UIViewController
{
    public Text textCronCount;

    public int cronCount
    {
        get
        {
            return _cronCount;
        }

        set
        {
            // Example: an input of -5 is shown as 0, and an input of 1,500,000 is shown as 999999.
            _cronCount = Mathf.Clamp(value, 0, 999999);
            textCronCount.text = _cronCount.ToString();
        }
    }

    public int _cronCount;

    protected override void ActivateView()
    {
        base.ActivateView();

        UpdateCronCount();
    }

    public void UpdateCronCount()
    {
        // Assigning through the property also updates the label.
        this.cronCount = GameDataManager.gameData.currency;
    }
}
