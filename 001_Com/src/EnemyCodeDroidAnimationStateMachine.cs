/*
 * When the animator leaves the ThrowGrenade state, tells the EnemyCodeDroidAnimationController on
 * the Animator's object, which raises its throw-completed event; that controller must be present
 * there.
 */
using UnityEngine;

public class EnemyCodeDroidAnimationStateMachine : StateMachineBehaviour {

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (stateInfo.IsName("ThrowGrenade"))
		{
			animator.GetComponent<EnemyCodeDroidAnimationController>().RaiseThrowGrenadeAnimationCompletedEvent();
		}
	}
}
