using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Level intro event on EP 4 CBT
/// </summary>
public class LevelIntro_CbtTut1 : LevelIntroEvent 
{	
	protected override IEnumerator PlayOnDialogFinished()
	{
		// Gadget controls stay hidden after the intro.
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons(false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(false);
		yield break;
	}
}
