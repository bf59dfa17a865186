/*
 * After the intro dialog, hides the virtual pad's gadget buttons and gadget menu button until
 * something turns them back on.
 */
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Level intro event on EP 6
/// </summary>
public class LevelIntro_GadgetLevel_DashBoots : LevelIntroEvent 
{	
	protected override IEnumerator PlayOnDialogFinished()
	{
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons(false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(false);
		yield break;
	}
}
