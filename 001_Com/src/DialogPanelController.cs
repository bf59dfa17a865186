/*
 * Plays a loaded dialog one speech at a time, showing each speech's character icon, text and
 * optional image. Show(name) loads the data and displays the first speech; while the view is
 * ready, Update moves on after timeToProceedToNextSpeech seconds of unscaled time, and the panel
 * closes after the last speech or on Skip.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogPanelController : UIViewController
{
	public Image iconCharacter;
	public Image dialogImage;
	public Text textSpeech;

	public bool autoProceed = true;
	public float timeToProceedToNextSpeech = 1;

	DialogInfo dialogInfo;
	int dialogSpeechIndex;
	float elapsedTimeForCurrentSpeech;

	public void Show(string dialogInfoName)
	{
		dialogInfo = DialogInfoManager.LoadDialogInfo(dialogInfoName);
		// If the dialog does not load, the panel is not shown.
		if (dialogInfo != null)
		{
			ShowDialogSpeech(0);
			Show();
		}
	}

	void Update()
	{
		if (viewState == ViewState.Ready)
		{
			if (autoProceed)
			{
				elapsedTimeForCurrentSpeech += Time.unscaledDeltaTime;
				if (elapsedTimeForCurrentSpeech > timeToProceedToNextSpeech)
				{
					ProceedNextDialogSpeech();
				}
			}
		}
	}

	void ShowDialogSpeech(int index)
	{
		dialogSpeechIndex = index;
		var dialogSpeech = dialogInfo.content[dialogSpeechIndex];

		var characterSprite = DialogInfoManager.LoadIcon(dialogSpeech.character);
		iconCharacter.gameObject.SetActive(characterSprite != null);
		iconCharacter.sprite = characterSprite;
		textSpeech.text = dialogSpeech.text;

		var imageSprite = DialogInfoManager.LoadImage(dialogSpeech.image);
		DisplayImage(imageSprite);

		elapsedTimeForCurrentSpeech = 0;
	}

	public void ProceedNextDialogSpeech()
	{
		// With three speeches, indices 0 and 1 advance and index 2 closes the panel.
		if (dialogSpeechIndex < dialogInfo.content.Length - 1)
		{
			ShowDialogSpeech(dialogSpeechIndex + 1);
		}
		else
		{
			Close();
		}
	}

	public void Skip()
	{
		Close();
	}

	void DisplayImage(Sprite imageSprite)
	{
		// The same sprite is not reassigned; the image object is shown before a sprite is set and
		// hidden after it is cleared.
		if (imageSprite == dialogImage.sprite)
			return;

		if (imageSprite != null)
			dialogImage.gameObject.SetActive(true);
		
		dialogImage.sprite = imageSprite;
		
		if (imageSprite == null)
			dialogImage.gameObject.SetActive(false);
	}
}
