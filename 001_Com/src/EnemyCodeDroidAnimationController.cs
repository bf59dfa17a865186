/*
 * Turns the droid's state into Animator calls. UpdateAnimator copies movement speed and grounding
 * into parameters on each frame the droid updates, while the shoot, hurt and throw methods play or
 * blend into named states. It also passes grenade throw timing from the animation on to listeners
 * through two events.
 */
using UnityEngine;

public class EnemyCodeDroidAnimationController : MonoBehaviour {
	
	/// <summary>
	/// Names are hashed once per instance; they must match the Animator controller's states and
	/// parameters exactly, or the calls find nothing.
	/// </summary>
	private readonly int AnimState_Hurt = Animator.StringToHash("Hurt");
	private readonly int AnimState_Shoot_Begin = Animator.StringToHash("Shoot_Begin");
	private readonly int AnimState_ThrowGrenade = Animator.StringToHash("ThrowGrenade");
	
	private readonly int AnimParam_MovementSpeed = Animator.StringToHash("movementSpeed");
	private readonly int AnimParam_Shooting = Animator.StringToHash("shooting");
	private readonly int AnimParam_IsGrounded = Animator.StringToHash("isGrounded");
	
	private const int AnimatorUpperPartLayer = 1;
	
	public EnemyCodeDroid target;
	public Animator animator;
	
	public event System.Action ThrowOutGrenadeAnimationEvent;
	public event System.Action ThrowGrenadeAnimationCompletedEvent;
	
	public virtual void UpdateAnimator ()
	{
		animator.SetFloat(AnimParam_MovementSpeed, target.movementSpeed);
		animator.SetBool(AnimParam_IsGrounded, target.isGrounded);
	}
	
	public void StartShoot ()
	{
		// Blends into Shoot_Begin on layer 1 over a 0.1 transition and raises the shooting flag,
		// which stays set until EndShoot clears it.
		animator.CrossFade(AnimState_Shoot_Begin, 0.1f, AnimatorUpperPartLayer);
		animator.SetBool(AnimParam_Shooting, true);
	}
	
	public void EndShoot ()
	{
		animator.SetBool(AnimParam_Shooting, false);
	}
	
	public void StartHurt ()
	{
		animator.Play(AnimState_Hurt);
	}
	
	public void ThrowGrenade ()
	{
		animator.CrossFade(AnimState_ThrowGrenade, 0.2f);
	}
	
	public void RaiseThrowOutGrenadeAnimationEvent ()
	{
		if (ThrowOutGrenadeAnimationEvent != null)
			ThrowOutGrenadeAnimationEvent();
	}
	
	/// <summary>
	/// Called by EnemyCodeDroidAnimationStateMachine when the ThrowGrenade state exits.
	/// </summary>
	public void RaiseThrowGrenadeAnimationCompletedEvent ()
	{
		if (ThrowGrenadeAnimationCompletedEvent != null)
			ThrowGrenadeAnimationCompletedEvent();
	}
}
