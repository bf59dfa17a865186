using UnityEngine;

/// <summary>
/// Put on each attack state in the animator; hitCount is set per state in the inspector to say
/// which combo hit it is.
/// </summary>
public class BakarAttackAnimationStateMachine : StateMachineBehaviour
{
    public int hitCount = 0;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clearing the flag on entry means a further hit needs a fresh ContinueNextHit call during
        // this state.
        animator.SetBool(PlayerAnimatorController_Bakar.AnimParam_ContinueNextHit, false);
        // The Animator sits on the model, a child of the object with the controller.
        PlayerAnimatorController_Bakar animatorController = animator.GetComponentInParent<PlayerAnimatorController_Bakar>();
        animatorController.currentHitCount = hitCount;
        animatorController.PlayAttackSound(hitCount);
    }
}
