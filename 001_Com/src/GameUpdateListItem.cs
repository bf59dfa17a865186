/*
 * A list entry button showing a bundle's name, size and one status icon. Setting isSelected shows
 * or hides the highlight, fading it in from transparent when selected. UpdateContent picks the
 * icon from the bundle's flags and can be called again after those flags change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameUpdateListItem : Button {
    public Text textName;
    public Text textSize;
    public Image selectionHighlight;
    public GameObject iconDownload;
    public GameObject iconDownloadUnavailable;
    public GameObject iconIncompatible;
    public GameObject iconInstalled;
    public CanvasGroup canvasGroup;

    public GameBundleInfo gameBundleInfo { get; private set; }

    private bool _isSelected;
    public bool isSelected {
        get { return _isSelected; }
        set {
            _isSelected = value;
            selectionHighlight.gameObject.SetActive(_isSelected);

            // Only selection animates; deselecting hides the highlight at once.
            if (_isSelected) {
                Color tempColor = selectionHighlight.color;
                tempColor.a = 0;
                selectionHighlight.color = tempColor;
                selectionHighlight.DOFade(1, 0.3f);
            }
        }
    }


    public void Initialize(GameBundleInfo gameBundleInfo) {
        this.gameBundleInfo = gameBundleInfo;
        UpdateContent();
    }

    public void UpdateContent() {
        textName.text = gameBundleInfo.title;
        textSize.gameObject.SetActive(true);
        textSize.text = gameBundleInfo.formattedSize;

        // Every icon is switched off first, so only the current state's icon shows.
        iconDownload.SetActive(false);
        iconDownloadUnavailable.SetActive(false);
        iconIncompatible.SetActive(false);
        iconInstalled.SetActive(false);
        // If a download is needed, a compatible build shows the download icon and no compatible
        // build shows the unavailable icon. If none is needed, a bundle incompatible with the app
        // shows the incompatible icon; otherwise it shows installed and hides the size.
        if (gameBundleInfo.shouldDownload) {
            if (gameBundleInfo.hasCompatibleDownload) {
                iconDownload.SetActive(true);
            } else {
                iconDownloadUnavailable.SetActive(true);
            }
        } else {
            if (!gameBundleInfo.isCompatibleWithCurrentApp) {
                iconIncompatible.SetActive(true);
            } else {
                iconInstalled.SetActive(true);
                textSize.gameObject.SetActive(false);
            }
        }
    }
}
