/*
 * Shows the proceed-game-update panel and moves the download button into its view, drawn on top of
 * the other children. When the panel closes, the button returns to its former parent.
 */
using System.Collections;
using UnityEngine;
using Facebook.Unity;
using DG.Tweening;

public class ProceedGameUpdateEvent : GameEventObject
{
	public override IEnumerator Play()
	{
		var proceedGameUpdatePanelObject = GameObject.Find("ProceedGameUpdatePanel");
		var proceedGameUpdatePanel = proceedGameUpdatePanelObject.GetComponent<UIViewController> ();
		proceedGameUpdatePanel.Show ();

		var buttonDownload = GameObject.Find ("ButtonDownload");

		var originalParent = buttonDownload.transform.parent;
		// Passing true keeps the button's world position, so it stays where it appears on screen.
		buttonDownload.transform.SetParent(proceedGameUpdatePanel.view, true);
		buttonDownload.transform.SetAsLastSibling ();

		proceedGameUpdatePanel.ViewClosedEvent += ()=>{
			buttonDownload.transform.SetParent(originalParent, true);
		};

		yield break;
	}
}
