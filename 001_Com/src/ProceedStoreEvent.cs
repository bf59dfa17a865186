using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the scene's panel that points the player at the store (its button goes to the Store
/// scene).
/// </summary>
public class ProceedStoreEvent : GameEventObject
{
	public override IEnumerator Play()
	{
		var proceedStorePanelObject = GameObject.Find("ProceedStorePanel");
		var proceedStorePanel = proceedStorePanelObject.GetComponent<UIViewController> ();
		proceedStorePanel.Show ();

		yield break;
	}
}
