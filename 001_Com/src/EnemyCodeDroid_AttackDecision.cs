/*
 * Picks an attack in a single update and hands off at once. It goes to Seek if the target is gone
 * or out of sight, and to Shoot if grenades are unavailable or the target is inside shootRange on
 * the X-Z plane. Otherwise it draws between Shoot and ThrowGrenade.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeDroid_AttackDecision : SKState<EnemyCodeDroid>
{
    public override void update(float deltaTime)
    {
        var target = _context.currentTarget;

        if (target == null ||
            !_context.IsTargetInLineOfSight(target.transform))
        {
            // No target in line of sight
            _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
            return;
        }

        if (!_context.canThrowGrenade)
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Shoot>();
            return;
        }

        // Calculate distance from enemy to target on X-Z plane
        Vector3 direction = target.transform.position - _context.transform.position;
        direction.y = 0f;
        float distanceSquared = direction.sqrMagnitude;

        // Squared values avoid a square root. With shootRange 8 the target must be under 64
        // squared units away, i.e. under 8 horizontal units, with height ignored.
        if (distanceSquared < (Mathf.Pow(_context.shootRange, 2f)))
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Shoot>();
        }
        else
        {
            // The values are passed in the order shoot then grenade, so only index 1 picks the
            // grenade and any other returned index shoots.
            int randomIndex = RandomHelper.ChooseProbability(new float[] {
                                    _context.shootProbability,
                                    _context.throwGrenadeProbility });

            if (randomIndex == 1)
            {
                _context.stateMachine.changeState<EnemyCodeDroid_ThrowGrenade>();
            }
            else
            {
                _context.stateMachine.changeState<EnemyCodeDroid_Shoot>();
            }
        }
    }
}
