/*
 * Turns the end of the PickUp, Drop and Throw animator states into completion events on the
 * PlayerAnimatorController that sits beside the Animator, so gameplay can react when those
 * animations finish.
 */
using UnityEngine;

public class PlayerAnimationStateMachine : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName("PickUp"))
        {
            animator.GetComponent<PlayerAnimatorController>().RaisePickUpAnimationCompletedEvent();
        }
        else if (stateInfo.IsName("Drop"))
        {
            animator.GetComponent<PlayerAnimatorController>().RaiseDropAnimationCompletedEvent();
        }
        else if (stateInfo.IsName("Throw"))
        {
            animator.GetComponent<PlayerAnimatorController>().RaiseThrowAnimationCompletedEvent();
        }
    }
}
