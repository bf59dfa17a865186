/*
 * Level 1's intro starts the movement tutorial after the base event starts. Its
 * PlayOnDialogFinished step switches off the action button, the gadget buttons and both menu
 * buttons, and then ends at once.
 */
using System.Collections;
using UnityEngine;

public class LevelIntro_Level_1 : LevelIntroEvent
{
	public override void OnEventStarted ()
	{
		base.OnEventStarted ();

		GenericGameEventPlayer.PlayTutorialEvent ("Tutorial_Movement");
	}

	protected override IEnumerator PlayOnDialogFinished ()
	{
		// Level 1 hides every action control, leaving only movement.
		Singleton<VirtualPadController>.instance.TogglePrimaryActionButton (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton (false);
		Singleton<VirtualPadController>.instance.ToggleItemMenuButton (false);
		yield break;
	}
}
