/*
 * Drives a combo attack animator and relays its state to the character controller. StartAttack
 * plays Hit1, ContinueNextHit sets the animator flag for chaining the next hit, and Update copies
 * to the character, every frame, whether the base layer is in an Attack-tagged state. Attack state
 * behaviours reset that flag on entry, set currentHitCount and call PlayAttackSound.
 */
using UnityEngine;

public class PlayerAnimatorController_Bakar : PlayerAnimatorController
{
    public static readonly int AnimParam_ContinueNextHit = Animator.StringToHash("continueNextHit");
    private readonly int AnimState_Hit1 = Animator.StringToHash("Hit1");
	private readonly int AnimTag_Attack = Animator.StringToHash("Attack");

    public PlayerCharacterController playerCharacterController;

    public AudioClip[] attackSounds;

    public bool isAttacking
    {
        get;
        private set;
    }

    public int currentHitCount
    {
        get;
        set;
    }

    void Update()
    {
        isAttacking = IsAttacking();
        playerCharacterController.isAttacking = isAttacking;
    }

    public void StartAttack()
    {
        animator.Play(AnimState_Hit1);
    }

    public void ContinueNextHit()
    {
        animator.SetBool(AnimParam_ContinueNextHit, true);
    }

    public bool IsAttacking()
    {
        return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_Attack;
    }

    public void AddForce(string forceVectorString)
    {
        string[] splitVectorString = forceVectorString.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
        Vector3 forceVector = new Vector3();
        // Expects three comma-separated numbers in invariant culture, rotated into the character's
        // frame. For example, "0,0,5" pushes 5 along the character's facing.
        forceVector[0] = float.Parse(splitVectorString[0], System.Globalization.CultureInfo.InvariantCulture);
        forceVector[1] = float.Parse(splitVectorString[1], System.Globalization.CultureInfo.InvariantCulture);
        forceVector[2] = float.Parse(splitVectorString[2], System.Globalization.CultureInfo.InvariantCulture);
        Vector3 directionalForce = playerCharacterController.transform.rotation * forceVector;
        playerCharacterController.AddForce(directionalForce);
    }

    /// <summary>
    /// Raised by the power smash clip's animation event at its impact. The hit itself comes from the
    /// glove's hit boxes, so nothing more is needed here.
    /// </summary>
    public void UnleashPowerSmash()
    {
    }

    public void PlayAttackSound(int hitCount)
    {
        // hitCount is 1-based: hit 1 plays attackSounds[0], and counts with no matching clip play
        // nothing.
        int attackSoundIndex = hitCount - 1;
        if (attackSounds == null || attackSoundIndex < 0 || attackSoundIndex >= attackSounds.Length)
        {
            return;
        }

        AudioManager.PlaySoundOneShot(attackSounds[attackSoundIndex]);
    }
}
