/*
 * When the Button on the same object is clicked, sends a Facebook app request that carries the
 * score shown in the linked details panel.
 */
using UnityEngine;
using UnityEngine.UI;

using Facebook.Unity;

public class ShareScoreButton : MonoBehaviour
{
    public string messageFormat;
    public string title;

    public RankingDetailsPanelController rankingDetailsPanelController;

    private Button button;

    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        var scoreInfo = rankingDetailsPanelController.scoreInfo;
        // Does nothing until the details panel has been given a score.
        if (scoreInfo == null) { return; }

        // The score fills {0} in messageFormat.
        string message = string.Format(messageFormat, scoreInfo.score);

        FB.AppRequest(message, title: title);
    }
}
