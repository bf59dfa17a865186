/*
 * Shows a pop-up message with an optional image and button label, pays out any currency the
 * message carries, and routes the button press. Show(info, texture) stores both values before
 * calling the base Show, so ActivateView can read them when the view opens. Activation sizes or
 * hides the image, sets the label, marks the selected message as read through PopUpMessageLoader,
 * and then gives the reward.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SocialPlatforms;

public class PopUpMessageViewController : UIViewController
{
    public PlayerCronPanelController cronPanelController;

    public RawImage messageImage;
    public AspectRatioFitter messageImageAspectRatioFitter;

    public Text textButton;

    public PopUpMessageInfo messageInfo { get; private set; }
    public Texture2D messageInfoImageTexture { get; private set; }

    public void Show(PopUpMessageInfo messageInfo, Texture2D messageInfoImageTexture)
    {
        this.messageInfo = messageInfo;
        this.messageInfoImageTexture = messageInfoImageTexture;
        
        Show();
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        if (messageInfoImageTexture == null)
        {
            messageImage.gameObject.SetActive(false);
        }
        else
        {
            messageImage.gameObject.SetActive(true);

            messageImage.texture = messageInfoImageTexture;
            // Width divided by height, so a 1024×512 texture gives 2 and the fitter keeps the
            // image's shape; the float casts stop integer division, which would give 0 for a
            // 512×1024 texture.
            messageImageAspectRatioFitter.aspectRatio = (float)messageImage.texture.width / (float)messageImage.texture.height;
        }

        if (messageInfo != null)
        {
            textButton.text = messageInfo.btn_text;
        }

        PopUpMessageLoader.MarkSelectedMessageAsRead();

        GiveReward();
    }

    void GiveReward()
    {
        if (messageInfo == null)
            return;

        int moneyCount = 0;
        // If the value is not a whole number or is null, TryParse fails and leaves moneyCount at
        // 0, so no currency is given; the check below also ignores zero and negative amounts.
        int.TryParse(messageInfo.value, out moneyCount);

        if (moneyCount > 0)
        {
            // The new balance is saved straight away, and the cron panel is refreshed so it shows
            // the new total.
            GameDataManager.gameData.AddCurrency(moneyCount);
            GameDataManager.Save();

            cronPanelController.UpdateCronCount();
        }

    }

    /// <summary>
    /// A null message, or a btn value other than close, store or update, falls through to Close;
    /// store and update load their scene asynchronously without closing this view first.
    /// </summary>
    public void OnButtinClick()
    {
        if (messageInfo != null)
        {
            if (messageInfo.btn == "close")
            {
                Close();
                return;
            }
            if (messageInfo.btn == "store")
            {
                GameSceneManager.GoToScene("Store", sync: false);
                return;
            }
            if (messageInfo.btn == "update")
            {
                GameSceneManager.GoToScene("GameUpdate", sync: false);
                return;
            }
        }

        Close();
    }
}
