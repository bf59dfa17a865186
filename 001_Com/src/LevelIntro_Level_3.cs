/*
 * When the intro dialog finishes, hides the virtual pad's gadget buttons and its gadget menu
 * button.
 */
using System.Collections;
using UnityEngine;

public class LevelIntro_Level_3 : LevelIntroEvent
{
	protected override IEnumerator PlayOnDialogFinished ()
	{
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton (false);
		yield break;
	}
}
