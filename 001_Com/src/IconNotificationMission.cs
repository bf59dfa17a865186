/*
 * On start, shows the icon when the player has any completed mission and hides it otherwise. It is
 * not checked again afterwards.
 */
using UnityEngine;

public class IconNotificationMission : MonoBehaviour
{
    public GameObject icon;

    // Use this for initialization
    void Start ()
    {
        bool hasCompletedMission = false;

        // Check ready mission
        if (GameDataManager.gameData.HasCompletedMission())
            hasCompletedMission = true;

        icon.SetActive(hasCompletedMission);
    }
}
