/*
 * Fills the banner with the achievement's icon and upper-cased name, keeping the previous sprite
 * when no icon loads, then opens the view through the base Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementBannerController : UIViewController
{
    public Image imageIcon;
    public Text textName;

    public void Show(AchievementId id)
    {
        Sprite icon = AchievementManager.LoadAchievementIcon(id);
        if (icon != null)
        {
            imageIcon.sprite = icon;
        }

        var achievement = AchievementManager.GetAchievementData(id);
        textName.text = achievement.name.ToUpper();

        Show();
    }
}
