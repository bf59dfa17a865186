using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Level intro event on EP 4 Dash paws level 2 (Simple jump)
/// </summary>
public class LevelIntro_NavTut2 : LevelIntroEvent 
{	
	protected override IEnumerator PlayOnDialogFinished()
	{
		// Hides the action and gadget controls, then queues the jump tutorial.
		Singleton<VirtualPadController>.instance.TogglePrimaryActionButton(false);
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons(false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(false);

		GenericGameEventPlayer.PlayTutorialEvent("Tutorial_Jump");
		yield break;
	}
}
