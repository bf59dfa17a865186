/*
 * Adds Bakar-specific animation events that cast the found controller to
 * PlayerAnimatorController_Bakar and pass the calls through.
 */
using UnityEngine;

public class PlayerAnimationEventRelay_Bakar : PlayerAnimationEventRelay
{
	public void AddForce(string forceVectorString)
	{
		(playerAnimatorController as PlayerAnimatorController_Bakar).AddForce(forceVectorString);
	}

	public void UnleashPowerSmash()
	{
		(playerAnimatorController as PlayerAnimatorController_Bakar).UnleashPowerSmash();
	}
}
