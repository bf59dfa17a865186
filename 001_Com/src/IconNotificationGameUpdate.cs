/*
 * On start, shows the icon only when a downloadable bundle exists.
 */
using UnityEngine;

public class IconNotificationGameUpdate : MonoBehaviour
{
    public GameObject icon;
    
    void Start()
    {
        icon.SetActive(GameBundleManager.HasDownloadableBundleInfo());
    }
}
