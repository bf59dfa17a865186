using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using DG.Tweening;

/// <summary>
/// A leaderboard row; it derives from Button so clicks come through onClick.
/// </summary>
public class RankingListItem : Button
{
    public Text textName;
    public Text textScore;
    public Text textRank;
    public RawImage imagePicture;
    public Texture2D picturePlaceholderTexture;

    public Image topRankGradient;
    public Image currentUserScoreOutline;
    public Image selectionHighlight;

    [Serializable]
    public class ItemTemplate_Rank
    {
        public bool showTopRankGradient = false;
        public Color textColor = Color.white;
        public Color topRankGradientColor = Color.white;
        public Color highlightColor = Color.white;
    }

    [Serializable]
    public class ItemTemplate_User
    {
        public bool showCurrentUserScoreOutline = false;
        public Color textColor = Color.white;
        public Color currentUserScoreOutlineColor = Color.white;
    }

    public ItemTemplate_Rank template_rank1;
    public ItemTemplate_Rank template_rank2;
    public ItemTemplate_Rank template_rank3;
    public ItemTemplate_Rank template_rankDefault;

    public ItemTemplate_User template_currentUser;
    public ItemTemplate_User template_userDefault;

    public CanvasGroup canvasGroup;

    public ScoreInfo scoreInfo { get; private set; }

    public bool belongsToCurrentUser { get; private set; }

    public string undefinedRankString = "-";

    private bool _isSelected = false;
    public bool isSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            selectionHighlight.gameObject.SetActive(_isSelected);

            // Restarts the highlight from transparent so each selection fades in.
            if (_isSelected)
            {
                Color color = selectionHighlight.color;
                color.a = 0f;
                selectionHighlight.color = color;

                selectionHighlight.DOFade(1f, 0.3f);
            }
        }
    }

    private Texture2D pictureTexture;

    protected override void OnEnable()
    {
        base.OnEnable();

        // A re-enabled row with no picture yet shows the placeholder and requests the picture
        // again.
        if (pictureTexture == null)
        {
            // Apply placeholder picture first
            imagePicture.texture = picturePlaceholderTexture;

            if (scoreInfo != null)
            {
                StartCoroutine(DelayLoadUserPicture());
            }
        }
    }

    public void Initialize(ScoreInfo scoreInfo)
    {
        this.scoreInfo = scoreInfo;

        UpdateContent();

        StartCoroutine(DelayLoadUserPicture());
    }

    public void UpdateContent()
    {
        // Update content
        textName.text = scoreInfo.userName;
        textScore.text = scoreInfo.score.ToString();
        // Rank 0 or below counts as unranked and shows undefinedRankString.
        textRank.text = scoreInfo.rank <= 0 ? undefinedRankString : scoreInfo.rank.ToString();


        // Apply highlight template with rank
        ItemTemplate_Rank rankTemplate = template_rankDefault;
        if (scoreInfo.rank == 1) { rankTemplate = template_rank1; }
        else if (scoreInfo.rank == 2) { rankTemplate = template_rank2; }
        else if (scoreInfo.rank == 3) { rankTemplate = template_rank3; }
        ApplyTemplate_Rank(rankTemplate);


        // Check if score info belonging to current user, and highlight list item if true
        belongsToCurrentUser = FacebookGameServicesManager.IsCurrentUserScore(scoreInfo);
        // The user template comes after the rank template, so it overrides its text colours; a
        // row no longer the current user's gets the default one back.
        ApplyTemplate_User(belongsToCurrentUser ? template_currentUser : template_userDefault);
    }

    void ApplyTemplate_Rank(ItemTemplate_Rank template)
    {
        // Update text color
        textName.color = template.textColor;
        textScore.color = template.textColor;
        textRank.color = template.textColor;


        // Update gradient color at the top, usually for top 3 rank
        topRankGradient.gameObject.SetActive(template.showTopRankGradient);
        topRankGradient.color = template.topRankGradientColor;


        // Update highlight color when selected
        selectionHighlight.color = template.highlightColor;
    }

    void ApplyTemplate_User(ItemTemplate_User template)
    {
        // Update text color
        textName.color = template.textColor;
        textScore.color = template.textColor;
        textRank.color = template.textColor;


        // Update outline color and corner position, usually for current user
        currentUserScoreOutline.gameObject.SetActive(template.showCurrentUserScoreOutline);
        currentUserScoreOutline.color = template.currentUserScoreOutlineColor;
    }

    IEnumerator DelayLoadUserPicture()
    {
        // Slight delay for better rendering performance. When rendering the list, there are many contents pending to be processed, such as text. Wait these text components to be rendered first to lessen the load processing.
        yield return new WaitForSeconds(1f);

        LoadUserPicture();
    }

    void LoadUserPicture()
    {
        if (scoreInfo == null) { return; }


        // Check if another list item already loaded the same picture
        Texture2D cachedPictureTexture = FacebookGameServicesManager.GetCachedUserPicture(scoreInfo.userId);
        if (cachedPictureTexture != null)
        {
            pictureTexture = cachedPictureTexture;
            UpdateImagePicture();
        }
        else
        {
            FacebookGameServicesManager.LoadUserPicture(scoreInfo.userId, OnPictureTextureLoaded);
        }
    }

    void OnPictureTextureLoaded(Texture2D texture)
    {
        // destroy overloaded texture
        if (pictureTexture != null)
        {
            // The earlier texture is destroyed before it is replaced, so repeated loads do not
            // leak textures.
            FacebookGameServicesManager.DestroyCachedPictureTexture(pictureTexture);
        }

        pictureTexture = texture;
        UpdateImagePicture();
    }

    void UpdateImagePicture()
    {
        // The row may already be destroyed when an asynchronous load finishes.
        if (imagePicture == null) { return; }


        if (pictureTexture != null)
        {
            imagePicture.texture = pictureTexture;
        }
        else
        {
            imagePicture.texture = picturePlaceholderTexture;
        }
    }
}
