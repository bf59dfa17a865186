/*
 * After the intro dialog, hides the primary action, gadget and gadget menu buttons, then starts
 * the movement tutorial event by its name.
 */
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Level intro event on EP 4 Dash paws level 1
/// </summary>
public class LevelIntro_NavTut1 : LevelIntroEvent 
{	
	protected override IEnumerator PlayOnDialogFinished()
	{
		Singleton<VirtualPadController>.instance.TogglePrimaryActionButton(false);
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons(false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(false);

		GenericGameEventPlayer.PlayTutorialEvent("Tutorial_Movement");
		yield break;
	}
}
