/*
 * Clears the three labels on start, then fills the title, description and what's-new text from the
 * chosen list item's bundle info. It keeps that item so the update panel can read which bundle to
 * download.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUpdateItemDetailsPanelController : MonoBehaviour {
    public Text textTitle;
    public Text textDescription;
    public Text textWhatsNew;

    public GameUpdateListItem selectedGameUpdateListItem { get; private set; }


    private void Start() {
        textTitle.text = string.Empty;
        textDescription.text = string.Empty;
        textWhatsNew.text = string.Empty;
    }

    public void UpdateDetails(GameUpdateListItem listItem) {
        selectedGameUpdateListItem = listItem;

        GameBundleInfo gameBundleInfo = selectedGameUpdateListItem.gameBundleInfo;
        textTitle.text = gameBundleInfo.title;
        textDescription.text = gameBundleInfo.description;
        textWhatsNew.text = gameBundleInfo.whats_new;
    }
}
