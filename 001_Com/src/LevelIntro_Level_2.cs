/*
 * Level 2's intro starts the jump tutorial after the base event setup. In PlayOnDialogFinished it
 * switches off the action, gadget, gadget menu and item menu buttons, then returns at once.
 */
using System.Collections;
using UnityEngine;

public class LevelIntro_Level_2 : LevelIntroEvent
{
	public override void OnEventStarted ()
	{
		base.OnEventStarted ();

		GenericGameEventPlayer.PlayTutorialEvent ("Tutorial_Jump");
	}

	protected override IEnumerator PlayOnDialogFinished ()
	{
		// Level 2 hides the same controls as level 1.
		Singleton<VirtualPadController>.instance.TogglePrimaryActionButton (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton (false);
		Singleton<VirtualPadController>.instance.ToggleItemMenuButton (false);
		yield break;
	}
}
