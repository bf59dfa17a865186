/*
 * Once any scene transition has finished, shows the selected pop-up message and its image in the
 * scene's pop-up view. Does nothing when there is no new message.
 */
using System.Collections;
using UnityEngine;

public class PopUpMessageEvent : GameEventObject
{
	public override IEnumerator Play ()
	{
		if (!PopUpMessageLoader.HasNewPopUpMessage ()) {
			yield break; // No pop-up message
		}

		while (GameSceneManager.IsTransitioning ()) {
			// Yielding null waits one frame per check.
			yield return null;
		}
		
		var popUpMessageViewController = FindObjectOfType<PopUpMessageViewController> ();
		if (popUpMessageViewController != null) {
			popUpMessageViewController.Show (PopUpMessageLoader.selectedMessageInfo, PopUpMessageLoader.selectedMessageInfoImageTexture);
		}
	}
}
