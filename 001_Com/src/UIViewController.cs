/*
 * Adds UI behavior to ViewController. A CanvasGroup's interactable follows the lock state,
 * activation can move the view last among its siblings so it draws on top, and Show and Close play
 * optional one-shot sounds.
 */
using UnityEngine;

public class UIViewController : ViewController
{
	public CanvasGroup			viewCanvasGroup;
	public bool					setAsLastSiblingOnActivated;

	public AudioClip			viewShowedSound;
	public AudioClip			viewClosedSound;

	//Is the view interactable?
	public bool interactable
	{
		get
		{
			if (viewCanvasGroup != null)
			{
				return viewCanvasGroup.interactable;
			}

			// Without a CanvasGroup the view counts as interactable, and setting the value does
			// nothing.
			return true;
		}
		set
		{
			if (viewCanvasGroup != null)
			{
				viewCanvasGroup.interactable = value;
			}
		}
	}

	protected override void OnViewLockStateChanged ()
	{
		base.OnViewLockStateChanged ();

		if(viewCanvasGroup != null)
		{
			interactable = !isLocked;
		}
	}

	protected override void ActivateView ()
	{
		base.ActivateView ();
		if(setAsLastSiblingOnActivated)
		{
			transform.SetAsLastSibling();
		}
	}

	public override void Show ()
	{
		// Checking here keeps the sound from playing when the view cannot be shown.
		if(!CanShowView())
		{
			return;
		}

		base.Show ();

		if(viewShowedSound != null)
		{
			AudioManager.PlaySoundOneShot(viewShowedSound);
		}
	}

	public override void Close ()
	{
		if(!CanCloseView())
		{
			return;
		}

		base.Close ();

		if(viewClosedSound != null)
		{
			AudioManager.PlaySoundOneShot(viewClosedSound);
		}
	}
}
