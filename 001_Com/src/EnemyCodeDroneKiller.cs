/*
 * Turns the drone into a suicide unit. Once its target is within selfDestructDistance on the X-Z
 * plane, the drone freezes and runs a coroutine. The coroutine shows warning circles that grow
 * from zero to their set scale, waits selfDestructDelay, then damages and pushes each Entity found
 * in explosionRadius other than itself. It then spawns the explosion effect and kills the drone. A
 * defense-breaking hit or a stun cancels the countdown while it is running.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class EnemyCodeDroneKiller : EnemyCodeDrone
{
    public LayerMask explosionTargetLayers = -1;
    public float selfDestructDistance = 1f;
    public float selfDestructDelay = 1f;
    public Transform explosionEffectPrefab;
    public float explosionRadius = 3f;
    public int explosionDamage = 3;
    public float explosionForce = 500f;
    public Transform warningCircles;

    private bool readyToSelfDestruct;
	
	private readonly int AnimState_Idle = Animator.StringToHash("Idle");
	private readonly int AnimState_Suicide = Animator.StringToHash("Suicide");

    protected override void UpdateAction()
    {
        base.UpdateAction();

        if (readyToSelfDestruct)
        {
            // While counting down, velocity is forced to zero after the base update has set it, so
            // the drone stays still.
            velocity = Vector3.zero;
            return;
        }

        if (currentTarget != null)
        {
            Vector3 direceion = currentTarget.transform.position - transform.position;
            direceion.y = 0f;

            if (direceion.sqrMagnitude <= selfDestructDistance * selfDestructDistance)
            {
                readyToSelfDestruct = true;

                // Started by name so that StopCoroutine with the same name can cancel it.
                StartCoroutine("SelfDestruct");
            }
        }
    }

    public override void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration)
    {
        base.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration);

        // Cancel self-destruct if hurt
        if (!isDestroyed && breakDefense)
        {
            CancelSelfDestruct();
        }
    }

    protected override void OnStatusEffectAdded(StatusEffect effect)
    {
        base.OnStatusEffectAdded(effect);

        if (isStun)
        {
            CancelSelfDestruct();
        }
    }

    void CancelSelfDestruct()
    {
        if (readyToSelfDestruct)
        {
            readyToSelfDestruct = false;

            StopCoroutine("SelfDestruct");

            warningCircles.gameObject.SetActive(false);

            animator.Play(AnimState_Idle);
        }
    }

    IEnumerator SelfDestruct()
    {
        warningCircles.gameObject.SetActive(true);
        warningCircles.DOScale(Vector3.zero, selfDestructDelay).From();

        animator.Play(AnimState_Suicide);

        yield return new WaitForSeconds(selfDestructDelay);

        // Trigger colliders are ignored, and only colliders on explosionTargetLayers are found.
        var targets = Physics.OverlapSphere(transform.position, explosionRadius, explosionTargetLayers, QueryTriggerInteraction.Ignore);

        if (targets != null && targets.Length > 0)
        {
            for (int i=0; i<targets.Length; i++)
            {
                var targetEntity = targets[i].GetComponent<Entity>();

                if (targetEntity == null || targetEntity == this)
                {
                    continue;
                }

                Vector3 forceDirection = targetEntity.transform.position - transform.position;
                // The push is horizontal only. A target straight above or below gets a zero
                // direction, and normalizing zero gives zero, so it receives damage but no push.
                forceDirection.y = 0f;

                targetEntity.ApplyDamage(explosionDamage, targetEntity.transform.position, this);
                targetEntity.AddForce(forceDirection.normalized * explosionForce);
            }
        }
        ObjectPool.Spawn(explosionEffectPrefab, transform.position);

        Kill(false);
    }
}
