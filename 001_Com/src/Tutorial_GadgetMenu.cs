/*
 * After the gadget menu tutorial panel closes, turns the virtual pad's gadget buttons and gadget
 * menu button back on.
 */
using System.Collections;

/// <summary>
/// Gadget menu tutorial event.
/// </summary>
public class Tutorial_GadgetMenu : TutorialEvent 
{
	protected override IEnumerator PlayOnTutorialFinished()
	{
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons(true);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(true);
		yield break;
	}
}
