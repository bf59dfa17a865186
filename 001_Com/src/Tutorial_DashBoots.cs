/*
 * After the dash boots tutorial panel closes, turns the virtual pad's gadget buttons and gadget
 * menu button back on.
 */
using System.Collections;

/// <summary>
/// Dash boots tutorial event.
/// </summary>
public class Tutorial_DashBoots : TutorialEvent 
{
	protected override IEnumerator PlayOnTutorialFinished()
	{
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons(true);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(true);
		yield break; 
	}
}
