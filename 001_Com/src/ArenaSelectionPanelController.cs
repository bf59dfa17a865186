/*
 * Shows the chosen arena's name and preview image; Initialize stores the arena and sets both,
 * loading the sprite by arena id.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaSelectionPanelController : MonoBehaviour
{
    public ArenaInfo arenaInfo { get; private set; }

    public Text textArenaName;
    public Image imageArenaPreview;

    public void Initialize(ArenaInfo arenaInfo)
    {
        this.arenaInfo = arenaInfo;

        textArenaName.text = arenaInfo.name;
        imageArenaPreview.sprite = ArenaInfoManager.LoadArenaPreviewImage(arenaInfo.arenaId);
    }
}
