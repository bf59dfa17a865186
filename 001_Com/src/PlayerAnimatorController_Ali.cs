/*
 * Plays the ThrowYoyo state from its start on animator layer 2, leaving the other layers
 * untouched.
 */
using UnityEngine;

public class PlayerAnimatorController_Ali : PlayerAnimatorController
{
    protected readonly int AnimState_ThrowYoyo = Animator.StringToHash("ThrowYoyo");

    private const int AnimatorUpperPartLayer = 2;

    public void ThrowYoyo()
    {
        animator.Play(AnimState_ThrowYoyo, AnimatorUpperPartLayer, 0);
    }
}
