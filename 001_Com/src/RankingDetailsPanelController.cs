/*
 * Shows the name, score and rank from one ScoreInfo. Awake clears the three texts and hides the
 * optional share button; UpdateDetails fills the texts and shows the button. The stored scoreInfo
 * is public so other components, such as ShareScoreButton, can read it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class RankingDetailsPanelController : UIViewController
{
    public Text textName;
    public Text textScore;
    public Text textRank;

    public Button buttonShare;

    public ScoreInfo scoreInfo { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        textName.text = string.Empty;
        textScore.text = string.Empty;
        textRank.text = string.Empty;

        if (buttonShare != null)
        {
            buttonShare.gameObject.SetActive(false);
        }
    }

    public void UpdateDetails(ScoreInfo scoreInfo)
    {
        this.scoreInfo = scoreInfo;

        textName.text = scoreInfo.userName;
        textScore.text = scoreInfo.score.ToString();
        // For example, rank 5 is shown as "No. 5".
        textRank.text = string.Format("No. {0}", scoreInfo.rank);

        if (buttonShare != null)
        {
            buttonShare.gameObject.SetActive(true);
        }
    }

    public void Share()
    {
    }
}
